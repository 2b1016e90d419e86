/*
 * Describes a browsable type to the browsing layer using plain strings. The type name is either
 * the given string or "type.subType". The name of the name attribute is "Name" unless the
 * three-argument constructor supplies another. Localized type and attribute names wrap these
 * stored strings in MultiLanguageString without any lookup.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.EsScripting
{
    public class BrowsableTypeInfo : IBrowsableTypeInfo
    {
        private string m_BrowsableTypeInfo = null;
        private string m_NameOfNameAttribute = "Name";
        public BrowsableTypeInfo(string browsableTypeInfo)
        {
            // Empty strings are rejected with ArgumentNullException as well as null, here and in
            // the other constructors.
            if (string.IsNullOrEmpty(browsableTypeInfo))
            {
                throw new ArgumentNullException("browsableTypeInfo");
            }
            m_BrowsableTypeInfo = browsableTypeInfo;
        }
        public BrowsableTypeInfo(string browsableTypeInfo, string subType)
        {
            if (string.IsNullOrEmpty(browsableTypeInfo))
            {
                throw new ArgumentNullException("browsableTypeInfo");
            }
            if (string.IsNullOrEmpty(subType))
            {
                throw new ArgumentNullException("subType");
            }
            // For example, "Screen" and "Tag" give the type name "Screen.Tag".
            m_BrowsableTypeInfo = browsableTypeInfo + "." + subType;
        }
        public BrowsableTypeInfo(string browsableTypeInfo, string subType, string nameOfNameAttribute)
        {
            if (string.IsNullOrEmpty(browsableTypeInfo))
            {
                throw new ArgumentNullException("browsableTypeInfo");
            }
            if (string.IsNullOrEmpty(subType))
            {
                throw new ArgumentNullException("subType");
            }
            if (string.IsNullOrEmpty(nameOfNameAttribute))
            {
                throw new ArgumentNullException("nameOfNameAttribute");
            }
            m_BrowsableTypeInfo = browsableTypeInfo + "." + subType;
            m_NameOfNameAttribute = nameOfNameAttribute;
        }
        public IBrowsableTypeInfo[] GetBaseTypes()
        {
            return null;
        }

        public ImageResource GetIcon()
        {
            throw new NotImplementedException("not implemented yet");
        }

        public MultiLanguageString GetLocalizedAttributeName(string attributeName)
        {
            // The attributeName argument is not consulted; the result wraps m_NameOfNameAttribute
            // for every attribute.
            return new MultiLanguageString(GetNameOfNameAttribute());
        }

        public MultiLanguageString GetLocalizedTypeName(bool plural)
        {
            // The plural flag is not consulted, so singular and plural requests give the same
            // text.
            return new MultiLanguageString(TypeName);
        }

        public string GetNameOfNameAttribute()
        {
            return m_NameOfNameAttribute;
        }

        public string TypeName
        {
            get { return m_BrowsableTypeInfo; }
        }
    }
}
