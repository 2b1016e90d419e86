/*
 * Resolves a filter identifier to a value on the target object through reflection. A name without
 * a dot is resolved once into a cached MyMemberInfo. That cache binds again when a later target is
 * not an instance of the member's declaring type. A dotted name is walked step by step from the
 * target on every evaluation. Each step tries a property or field first, applying bracketed
 * indexes to indexers or arrays, then unwraps HmiObjectHandle values, then falls back to an
 * IPropertyTable entry. A name that cannot be resolved yields null, and GetTargetType reports the
 * runtime type of the value found.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class IdentifierExpression : ExpressionBase
    {
        /// <summary>
        /// Member lookup for one name. It holds the resolved property or field and the bracketed
        /// index texts cut from the name.
        /// </summary>
        internal class MyMemberInfo
        {
            MemberInfo m_memberInfo;
            /// <summary>
            /// The name as given, brackets included, kept so the member can be looked up again on
            /// another type.
            /// </summary>
            readonly string s_MemberName;
            /// <summary>
            /// Index texts in bracket order, such as 1 and 2 for Items[1][2]; null when the name
            /// has none.
            /// </summary>
            IList m_memberIndex;

            internal MyMemberInfo(Type hmiType, string memberName)
            {
                m_memberInfo = null;
                m_memberIndex = null;
                s_MemberName = memberName;
                SetMemberInfo(hmiType, memberName);
            }

            internal void SetMemberInfo(Type hmiType, string memberName)
            {
                memberName = SetParameters(memberName);
                // Properties are tried before fields. The lookup ignores case, includes non-public
                // properties and reaches static members of base types.
                m_memberInfo = hmiType.GetProperty(memberName, 
                                                  BindingFlags.Public
                                                  | BindingFlags.NonPublic
                                                  | BindingFlags.Instance
                                                  | BindingFlags.Static
                                                  | BindingFlags.IgnoreCase
                                                  | BindingFlags.FlattenHierarchy);
                if (null == m_memberInfo)
                {
                    // Fields are searched only among public ones.
                    m_memberInfo = hmiType.GetField(memberName, 
                                                    BindingFlags.Public
                                                    | BindingFlags.Instance
                                                    | BindingFlags.Static
                                                    | BindingFlags.IgnoreCase
                                                    | BindingFlags.FlattenHierarchy);
                }
            }

            /// <summary>
            /// Cuts the bracket part off the name and stores each index text trimmed. Example:
            /// Items[1][ 2 ] returns Items and stores 1 and 2. The loop stops when no closing
            /// bracket is left.
            /// </summary>
            private string SetParameters(string memberName)
            {
                int bracketPos = memberName.IndexOf(FilterParser.s_OpenBracket);
                if (0 <= bracketPos)
                {
                    string parameterPos = memberName.Substring(bracketPos + 1);
                    memberName = memberName.Substring(0, bracketPos);
                    while (0 <= bracketPos)
                    {
                        bracketPos = parameterPos.IndexOf(FilterParser.s_ClosingBracket);
                        if (0 <= bracketPos)
                        {                            
                            string position = parameterPos.Substring(0, bracketPos);
                            if (null == m_memberIndex)
                            {
                                m_memberIndex = new ArrayList();
                            }
                            m_memberIndex.Add(position.Trim());
                            parameterPos = parameterPos.Substring(bracketPos + 1);                            
                            bracketPos = parameterPos.IndexOf(FilterParser.s_OpenBracket);
                            parameterPos = parameterPos.Substring(bracketPos + 1);
                        }
                    }
                }

                return memberName;
            }

            /// <summary>
            /// Get the member info for the provided object 
            /// and reset the property information if it is wrong for this class of object.
            /// </summary>
            internal MemberInfo GetMemberInfo(object target)
            {
                // A cached member is dropped when the target is not an instance of its declaring
                // type. The name is then looked up again on the target's runtime type, and the
                // result may still be null.
                if (null != m_memberInfo && null != m_memberInfo.DeclaringType)
                {
                    if (!m_memberInfo.DeclaringType.IsInstanceOfType(target))
                    {
                        m_memberInfo = null;
                    }
                }
                if (null == m_memberInfo)
                {
                    SetMemberInfo(target.GetType(), s_MemberName);                    
                }
                return m_memberInfo;
            }

            /// <summary>
            /// Converts the index text at the given position to the requested type through its
            /// TypeConverter; for example, 3 becomes the int 3. Returns null when fewer indexes
            /// were given.
            /// </summary>
            internal object GetParameter(Type t, int index)
            {
                object result = null;

                if (null != m_memberIndex && index < m_memberIndex.Count)
                {
                    string target = m_memberIndex[index] as string;
                    result = TypeDescriptor.GetConverter(t).ConvertFromString(target);
                }

                return result;
            }
            
        }

        /// <summary>
        /// Set after the first evaluation, which decides once whether a cached member lookup is
        /// used.
        /// </summary>
        private bool m_memberInfoChecked;
        private MyMemberInfo m_memberInfo;

        internal IdentifierExpression(Token token)
            : base(token)
        {
            m_memberInfoChecked = false;
            m_memberInfo = null;
        }

        public override Type GetTargetType(IHmiObject target)
        {
            object value = GetValue(target);
            if (null == value)
            {
                return null;
            }
            return value.GetType();
        }

        internal override object GetValue(IHmiObject target)
        {
            // Peformance optimization: on the first time, we try to detect recurrent member definition...
            if (!m_memberInfoChecked)
            {
                // Only names without a dot get a cached lookup, built from the type of the first
                // target seen; dotted paths leave m_memberInfo null.
                if (0 > token.Value.IndexOf(FilterParser.s_Dot))
                {
                    m_memberInfo = new MyMemberInfo(target.GetType(), IdentifierReplacements.Instance.Replace(token.Value));
                }
                m_memberInfoChecked = true;                
            }

            bool found = false;
            object result;
            if (null == m_memberInfo)
            {// member info is not recurrent
                // Walks the path from the target: Parent.Name reads Parent, then Name on that
                // value. A missing step or a null value ends the walk with null.
                result = target;
                string[] identifiers = token.Value.Split(new char[] { FilterParser.s_Dot });
                for (int i = 0; i < identifiers.Length; ++i)
                {                
                    found = GetMemberValue(result, identifiers[i], out result);
                    if (!found)
                    {
                        break;
                    }
                }
            }
            else if (null == m_memberInfo.GetMemberInfo(target))
            {
                // When the cached lookup fails on this target, the general resolver still tries
                // handle unwrapping and property tables.
                found = GetMemberValue(target, token.Value, out result);
            }
            else
            {
                result = GetMemberValue(m_memberInfo, target);

                // In case of recursive call, the property may be an handle on an hmi object. Treat it.
                if (result is HmiObjectHandle)
                {
                    // A handle value stands for another object. An empty handle gives an empty
                    // string; otherwise the result is the referenced object's Name, or its Text
                    // when it is a text object.
                    if (((HmiObjectHandle)result).IsEmpty)
                    {
                        result = String.Empty;
                        found = true;
                    }
                    else
                    {
                        string memberName = "Name";

                        if (((HmiObjectHandle)result).HmiType == TypeResolver.TextObject)
                        {
                            memberName = "Text";
                        }

                        found = GetMemberValue(result, memberName, out result);
                    }
                }
                else
                {
                    found = true;
                }
            }

            // Anything unresolved becomes null, so comparisons treat it as a missing value.
            if (!found)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Resolves one name on one object and reports whether it was found. The name first passes
        /// through IdentifierReplacements, and a null object counts as not found.
        /// </summary>
        private bool GetMemberValue(object target, string memberName, out object result)
        {
            if (null == target)
            {
                result = null;
                return false;
            }

            memberName = IdentifierReplacements.Instance.Replace(memberName);

            // Id and HmiType are read from the handle itself; any other name is looked up on the
            // object the handle points to.
            if (target is HmiObjectHandle && memberName != "Id" && memberName != "HmiType")
            {
                // Unwrap the HmiObjectHandle and resolve on IHmiObject
                bool found = true;
                if (!(target as HmiObjectHandle).IsEmpty)
                {
                    target = (target as HmiObjectHandle).GetHmiObject();
                    if (target != null)
                    {
                        found = GetMemberValue(target, memberName, out result);
                    }
                    else
                    {
                        // A handle whose object cannot be fetched gives null but still counts as
                        // found.
                        result = null;
                    }
                }
                else
                {
                    // An empty handle reads as an empty string for any name.
                    result = string.Empty;
                }
                return found;
            }

            // Builds a fresh lookup on every call; nothing is cached on this path.
            MyMemberInfo info = new MyMemberInfo(target.GetType(), memberName);
            if (null != info.GetMemberInfo(target))
            {
                result = GetMemberValue(info, target);
                return true;
            }

            IPropertyTable hmiObject = target as IPropertyTable;
            // Property table names must match exactly, unlike the reflection lookup above, which
            // ignores case.
            if (null != hmiObject && (new ArrayList(hmiObject.Names)).Contains(memberName))
            {        
                result = hmiObject[memberName];
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Reads the value of a resolved member and applies its bracket indexes. Returns null when
        /// no member is found on the target.
        /// </summary>
        private object GetMemberValue(MyMemberInfo info, object target)
        {
            object res = null;
            MemberInfo mbInfo = info.GetMemberInfo(target);

            if (null != mbInfo)
            {
                if (MemberTypes.Property == mbInfo.MemberType)
                {
                    PropertyInfo propInfo = (mbInfo as PropertyInfo);
                    if (null != propInfo)
                    {
                        ParameterInfo[] paramInfo = propInfo.GetIndexParameters();
                        // Indexer case: each bracket text is converted to the matching parameter
                        // type, so Item[Color] passes the string Color. A missing bracket passes
                        // null.
                        if (0 != paramInfo.Length)
                        {
                            object[] parameters = new object[paramInfo.Length];                           
                            for (int i = 0; i < paramInfo.Length; ++i)
                            {
                                parameters[i] = info.GetParameter(paramInfo[i].ParameterType, i);
                            }
                            res = propInfo.GetValue(target, parameters);
                        }
                        else //Without Indexer. Property might be an array.
                        {
                            res = propInfo.GetValue(target, null);
                            
                            // An array is indexed one bracket per rank through IList; for example,
                            // Values[2] on an int[] gives its third element. Without a bracket the
                            // whole array is returned.
                            if (propInfo.PropertyType.IsArray)
                            {
                                int rank = propInfo.PropertyType.GetArrayRank();
                                if (0 < rank && null != info.GetParameter(typeof(int), 0))
                                {
                                    for (int i = 0; i < rank; ++i)
                                    {
                                        int arrayPosition = (int)info.GetParameter(typeof(int), i);
                                        res = ((IList)res)[arrayPosition];
                                    }
                                }
                            }


                        }
                        
                    }
                }
                else if (MemberTypes.Field == mbInfo.MemberType)
                {
                    FieldInfo fieldInfo = (mbInfo as FieldInfo);
                    if (null != fieldInfo)
                    {
                        res = fieldInfo.GetValue(target);
                        if (fieldInfo.FieldType.IsArray)
                        {
                            int rank = fieldInfo.FieldType.GetArrayRank();
                            // As in the property case, a field array is indexed only when at least
                            // one bracket index was given. With none, the whole array is returned.
                            if (0 < rank && null != info.GetParameter(typeof(int), 0))
                            {
                                for (int i = 0; i < rank; ++i)
                                {
                                    int arrayPosition = (int)info.GetParameter(typeof(int), i);
                                    res = ((IList)res)[arrayPosition];
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }
    }
}
