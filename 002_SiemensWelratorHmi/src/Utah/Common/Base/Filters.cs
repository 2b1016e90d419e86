using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// A default class for a specific hmi type filter.
	/// </summary>
	[Serializable]
	public class HmiTypeFilter : IMemberSelectorFilter, ICloneable
	{
			/// <summary>
			/// Default name of the property compared in the filter string and checked by
			/// IsPartOfFilter. Changing it through PropertyName clears the cached filter string.
			/// </summary>
			string m_propertyName = "ObjType";
		
			/// <summary>
			/// Initializes a new instance of the <b>HmiTypeFilter</b> class.
			/// </summary>
			/// <param name="hmiTypeFullName">The fully qualified name of the Hmi type to filter for.</param>
			public HmiTypeFilter(string hmiTypeFullName)
				: this((ICollection) new string [] { hmiTypeFullName })
			{
			}

			/// <summary>
			/// Initializes a new instance of the <b>HmiTypeFilter</b> class.
			/// </summary>
			/// <param name="hmiType">The Hmi type to filter for.</param>
			public HmiTypeFilter(Type hmiType)
				: this((ICollection) new Type[] { hmiType })
			{
			}

			/// <summary>
			/// Initializes a new instance of the <b>HmiTypeFilter</b> class.
			/// </summary>
			public HmiTypeFilter()
				: this((ICollection) null)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <b>HmiTypeFilter</b> class.
			/// </summary>
			/// <param name="types">A collection of types to filter for.</param>
			public HmiTypeFilter(ICollection types)
				: this(types, false)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <b>HmiTypeFilter</b> class.
			/// </summary>
			/// <param name="types">A collection of types to filter for.</param>
			/// <param name="usingIn"><c>true</c> if an IN clause should be used, <c>false</c> if an OR clause should be used.</param>
			public HmiTypeFilter(ICollection types, bool usingIn)
			{
				// The type list is kept sorted and without duplicates, so BinarySearch in
				// MatchesFilter and in DoAddType/DoRemoveType is valid. Any direct insert that
				// skips DoAddType breaks that order.
				this.s_UsingIn = usingIn;
				this.s_Types = new List<string>();

				// A null collection gives an empty filter, and GetFilterExpression then returns
				// null (no condition).
				if (types != null)
				{
					foreach (object o in types)
					{
						// Entries may be strings or Type objects. A Type contributes its FullName.
						// Entries of any other type, and null entries, are skipped silently.
						String typeName = o as String;
						if (typeName == null)
						{
							Type t = o as Type;
							if (t != null)
								typeName = t.FullName;
						}

						if (typeName != null)
						{
							// No change event is raised here because no member selector can be
							// attached yet during construction.
							this.DoAddType(typeName, false);
						}
					}
				}
			}

			#region Public Properties

			/// <summary>
			/// The types of the Hmi objects which should be included in the List of Hmi objects.
			/// </summary>
			public IList Types
			{
				// This returns the live sorted list, not a copy. Adding to it directly bypasses
				// the sort order and duplicate check that DoAddType keeps.
				get
				{
					return this.s_Types;
				}
			}

			#endregion

			#region Result Refinement

			/// <summary>
			/// Adds a <see cref="System.Type">type</see> to the Hmi type filter, identified by name.
			/// </summary>
			/// <param name="typeName">The type to add.</param>
			public void AddTypeName(string typeName)
			{
				// A null name is ignored, and a duplicate name does nothing and raises no event.
				this.DoAddType(typeName, true);
			}

			/// <summary>
			/// Adds a <see cref="System.Type">type</see> to the Hmi type filter,
			/// identified by type object. Will add the type's <see cref="System.Type.FullName">full name</see>
			/// to the list. Does not consider polymorphic relation to other types.
			/// </summary>
			/// <param name="type">The type to add.</param>
			public void AddType(Type type)
			{
				if (type == null) throw new ArgumentNullException("type");
				this.DoAddType(type.FullName, true);
			}

			/// <summary>
			/// Removes a <see cref="System.Type">type</see> from the Hmi type filter.
			/// </summary>
			/// <param name="type">The type to remove.</param>
			public void RemoveType(Type type)
			{
				if (type == null) throw new ArgumentNullException("type");
				// Removing a type that is not in the list does nothing and raises no event.
				this.DoRemoveType(type.FullName, true);
			}

			#endregion

			#region IMemberSelectorFilter Members

			/// <summary>
			/// Determines if the <see cref="Filter"/> instance is a type filter.
			/// </summary>
			/// <param name="token">The token to check.</param>
			/// <returns><c>true</c> if the token represents a Filter for a Type.</returns>
			public bool IsPartOfFilter(string token)
			{
				// The comparison ignores case, so "objtype" and "ObjType" both count as part of
				// this filter.
				return String.Compare(this.PropertyName, token, true, CultureInfo.InvariantCulture) == 0;
			}

			/// <summary>
			/// Create a Clone of itself.
			/// </summary>
			/// <returns></returns>
			public virtual object Clone()
			{
				// The constructor copies the names into a new list, so the clone does not share
				// the list. The member selector is not carried over, so the clone raises no change
				// events until one is assigned.
				return new HmiTypeFilter(this.s_Types, this.s_UsingIn)
				{
					PropertyName = this.m_propertyName
				};
			}

			/// <summary>
			/// Gets or sets the hmi object member selector.
			/// </summary>
			/// <value>The hmi object member selector.</value>
			public IHmiObjectMemberSelector MemberSelector
			{
				get
				{
					return this.m_memberSelector;
				}
				set
				{
					this.m_memberSelector = value;
				}
			}

			/// <summary>
			/// only used if the 'LINQ reporting' functionality is on:
			/// Need to decides weither the Hmi object matches the filter.
			/// </summary>
			/// <param name="hmiObject"></param>
			/// <returns></returns>
			public bool MatchesFilter(IHmiObject hmiObject)
			{
				bool matches = false;
				if (hmiObject != null)
				{
					string t = this.GetTypeName(hmiObject);
					// This relies on the list being sorted with the default string comparer, the
					// same one DoAddType uses for BinarySearch. The lookup is case sensitive.
					matches = s_Types.BinarySearch(t) >= 0;
				}
				return matches;
			}

			/// <summary>
			/// Check this is only for specific types.
			/// </summary>
			/// <returns>false</returns>
			public bool IterateOverSpecificTypes()
			{
				return false;
			}

			/// <summary>
			/// Get the filter expression for this filter used in the query. A filter expression defines the condition of the filter operation.
			/// </summary>
			/// <param name="manager"></param>
			/// <param name="iterator"></param>
			/// <returns></returns>
			public FilterExpression GetFilterExpression(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				FilterExpression expr = null;

				// With no types this returns null rather than an expression that matches nothing.
				if (this.s_Types != null && this.s_Types.Count > 0)
				{
					// E.g. _HmiAlarmClass._Object._ObjType = 'Siemens._HMISoftwareDevelopmentKit._AlarmClass'
					FilterExpression left = this.GetReferenceExpression(manager, iterator);

					// The base GetReferenceExpression returns null, so without an override this
					// filter never produces an expression.
					if (left != null)
					{
						// The types become one OR chain nested to the left. For example, types A,
						// B, C give ((ref = A) OR (ref = B)) OR (ref = C). The usingIn flag is not
						// consulted here.
						for (int i = 0; i < this.s_Types.Count; i++)
						{
							string rightValue = this.FormatTypeName(this.s_Types[i]);
							FilterExpression newExpr = new EqualExpression(left,
								new ConstantExpression(rightValue));
							if (expr != null)
							{
								expr = new LogicalOrExpression(expr, newExpr);
							}
							else
							{
								expr = newExpr;
							}
						}
					}
				}

				return expr;
			}

			/// <summary>
			/// Since we don't need any expression stuff this method will be implemented as a dummy.
			/// </summary>
			/// <param name="manager"></param>
			/// <param name="iterator"></param>
			/// <returns></returns>
			public IList<Siemens.Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				return null;
			}

			/// <summary>
			/// Does not return any starting objects for the filter.
			/// </summary>
			/// <param name="manager">The HmiObjects manager to retrieve the objects from.</param>
			/// <returns>null</returns>
			public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
			{
				return null;
			}

			#endregion

			/// <summary>
			/// Overridden to get the left side of the filter string <value>[PropertyName]='HmiObjectType'</value>
			/// </summary>
			/// <param name="manager">The manager responsible for the current object provider.</param>
			/// <param name="iterator">The current iterator with which this filter is associated.</param>
			/// <returns></returns>
			protected virtual FilterExpression GetReferenceExpression(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				return null;
			}

			/// <summary>
			/// Overridden in derived class to return the typename of an hmiobject for which to check wether
			/// it matches this filter.
			/// </summary>
			/// <param name="hmiObject"></param>
			/// <returns></returns>
			protected virtual string GetTypeName(IHmiObject hmiObject)
			{
				// The default compares the object's HmiType FullName against the stored names. An
				// override must return names in the same form that was added.
				if (hmiObject == null)
					return null;
				else
					return hmiObject.HmiType.FullName;
			}

			/// <summary>
			/// Helper function to format the typeName to make it fully qualified.
			/// </summary>
			/// <param name="typeName">Typename to format.</param>
			/// <returns>Returns the fully qualified type name.</returns>
			protected string FormatTypeName(string typeName)
			{
				return TypeResolver.FullName(typeName);
			}

			#region Properties

			/// <summary>
			/// Gets or sets the property name.
			/// </summary>
			/// <value>The property name.</value>
			public string PropertyName
			{
				get { return this.m_propertyName; }
				set {
					// Changing the name invalidates the cached string because it embeds the
					// property name.
					if (this.m_propertyName != value) {
						this.m_propertyName = value;
						this.m_filterAsString = null;
					}
				}
			}

        #endregion

		#region Private Methods

		/// <summary>
		/// The member selector is not serialized, so a deserialized filter raises no change events
		/// until one is reassigned.
		/// </summary>
		[NonSerialized]
		private IHmiObjectMemberSelector m_memberSelector;
		private readonly List<String> s_Types;
		private StringBuilder m_filterAsString;
		private readonly bool s_UsingIn;

		///<summary>
		/// Adds a <see cref="System.Type">type</see> to the Hmi type filter, identified by name.
		/// </summary>
		/// <param name="typeName">The type to add.</param>
		/// <param name="fireEvent"></param>
		private void DoAddType(string typeName, bool fireEvent)
		{
			if (typeName != null)
			{
				// Insert in types only, if it is not included already.
				int index = this.s_Types.BinarySearch(typeName);
				if (index < 0)
				{
					// ~index is the insertion point from BinarySearch, which keeps the list
					// sorted. For example, inserting "B" into ["A","C"] gives index ~1 and the
					// result ["A","B","C"].
					this.s_Types.Insert(~index, typeName);

					// Update filter strings
					if (this.m_filterAsString != null)
					{
						// The cached string is only extended when it already exists. While it is
						// null it stays null. The separator depends on whether this is now the
						// only entry.
						this.m_filterAsString.AppendFormat((this.s_Types.Count == 1 ? "{0}='{1}'" : " OR {0}='{1}'"), this.PropertyName, this.FormatTypeName(typeName));
					}
						// The event fires only for a real insertion, never for a duplicate.
						if (fireEvent)
					{
						if (this.m_memberSelector != null)
							this.m_memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
					}
				}
			}
		}

		/// <summary>
		/// Removes a <see cref="System.Type">type</see> from the Hmi type filter.
		/// </summary>
		/// <param name="typeName">The type to remove.</param>
		/// <param name="fireEvent"></param>
		private void DoRemoveType(string typeName, bool fireEvent)
		{
			if (typeName != null)
			{
				int index = this.s_Types.BinarySearch(typeName);

				if (index >= 0)
				{
					this.s_Types.RemoveAt(index);
					// The cached string is dropped rather than edited, because removing one OR
					// term from the middle of it cannot be done by appending.
					this.m_filterAsString = null;

					if (fireEvent)
					{
						if (this.m_memberSelector != null)
							this.m_memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
					}
				}
			}
		}

        #endregion
    }

    #region LikeFilter
    /// <summary>
    /// Class <b>LikeFilter</b> provides the implementation of a filter to handle the WIN CC like search.
    /// </summary>
    public class LikeFilter : IMemberSelectorFilter, ICloneable
    {
			#region Constructors and Members     	
				
			/// <summary>
			/// Constructor of class <b>LikeFilter</b>.
			/// </summary>
			/// <param name="propertyName">The name of the property to filter for.</param>
			/// <param name="pattern">The search pattern used to describe the filter.</param>
			public LikeFilter(string propertyName, string pattern)
			{
				// Neither argument is validated. A null pattern is treated as empty in
				// MatchesFilter but is passed through unchanged to the LIKE expression.
				this.m_propertyName = propertyName;
				this.m_pattern = pattern;
			}

			IHmiObjectMemberSelector m_memberSelector;
			string m_propertyName;
			string m_pattern;

			/// <summary>
			/// Gets or sets the pattern used to define the LIKE filter.
			/// </summary>
			public string Pattern
			{
				get
				{
					return this.m_pattern;
				}
				set
				{
					// The selector is notified only on a real change, so setting the same pattern
					// twice raises no event.
					if (this.m_pattern != value)
					{
						this.m_pattern = value;

						if (this.m_memberSelector != null)
							this.m_memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
					}
				}
			}

			#endregion

			#region IMemberSelectorFilter Members

			/// <summary>
			/// Gets or sets the hmi object member selector.
			/// </summary>
			/// <value>The hmi object member selector.</value>
			public IHmiObjectMemberSelector MemberSelector
			{
				get
				{
					return this.m_memberSelector;
				}
				set
				{
					this.m_memberSelector = value;
				}
			}

			/// <summary>
			/// The name of the property for which this instance is a filter.
			/// </summary>
			protected virtual string PropertyName
			{
				get
				{
					return this.m_propertyName;
				}
			}

			/// <summary>
			/// only used if the 'LINQ reporting' functionality is on:
			/// Need to decides weither the Hmi object matches the filter.
			/// </summary>
			/// <param name="hmiObject"></param>
			/// <returns></returns>
			public bool MatchesFilter(IHmiObject hmiObject)
			{
				// Check if the value matches the pattern (at least for
				// '%', '_', '[]'
				string pattern = this.m_pattern;
				if (pattern == null)
					pattern = String.Empty;

				string fieldvalue = this.GetText(hmiObject);
				if (fieldvalue == null)
					fieldvalue = String.Empty;

				//Special cases first:
				if (fieldvalue.Length == 0)
				{
					// An empty or missing value matches only the empty pattern or a lone "%". A
					// pattern such as "%%" does not match here, even though the end-of-loop code
					// would accept it for a non-empty value.
					return (pattern.Length == 0 || pattern == "%");
				}

				// p indexes the pattern and f indexes the field value. The trailing comment names
				// them the other way round.
				int p = 0, f = 0; // current positions in fieldvalue and pattern.
				// The last '%' in the pattern and the value position where its match last ended;
				// starP is -1 while no '%' was met.
				int starP = -1, starF = 0;

				// if found a '[' the next value will be checked to be 
				// the '[' within the arrays of []
				bool inSquareBrackets = false;
				char currentChar;
				// '%' first matches no character. On a mismatch, or when the pattern is used up
				// before the value, the last '%' takes one more value character and the rest of
				// the pattern is matched again from there. For example, "%b" matches "abb".
				while (f < fieldvalue.Length && (p < pattern.Length || starP >= 0))
				{
					if (p == pattern.Length)
					{
						p = starP + 1;
						f = ++starF;
						inSquareBrackets = false;
						continue;
					}

					currentChar = pattern[p];
					
					if (currentChar == '[')
					{
						// Inside brackets each character is compared literally until ']'. It must
						// match the next value character in sequence, not as a choice among set
						// members.
						inSquareBrackets = true;

						// Next char...
						p++;
					}
					else
						if (!inSquareBrackets)
						{
							// Handle wildcards or ...
							if (currentChar == '%')
							{
								// ... '%' and in the next pattern character is the
								// last character of the fieldvalue -> end of matching...
								if (p + 1 == pattern.Length)
								{
									// The pattern ends with a wildcard '%' so we fullfill
									// those pattern by consuming the rest of the fieldvalue.
									f = fieldvalue.Length;
									// A final '%' consumes the rest of the value, so both indices
									// end at their lengths.
									p++;
									break;
								}

								// ... '%' matches no character for now -> remember it and
								// continue with the next pattern character...
								starP = p;
								starF = f;
								p++;
							}
								// ... matches a single character pattern
							else
								if (currentChar == '_' || Char.ToLower(currentChar, CultureInfo.InvariantCulture) == Char.ToLower(fieldvalue[f], CultureInfo.InvariantCulture))
								{
									// matches -> continue with next pattern character
									f++;
									// '_' matches any single character. Other characters match
									// ignoring case under the invariant culture.
									p++;
								}
								else
								{
									// does not match -> the last '%' takes one more character,
									// or, without one, exit matching
									if (starP < 0)
										break;
									p = starP + 1;
									f = ++starF;
								}
						}
						else
						{
							if (currentChar != ']')
							{
								if (Char.ToLower(currentChar, CultureInfo.InvariantCulture) == Char.ToLower(fieldvalue[f], CultureInfo.InvariantCulture))
								{
									f++;
									p++;
								}
								else
								{
									if (starP < 0)
										break;
									p = starP + 1;
									f = ++starF;
									inSquareBrackets = false;
								}
							}
							else
							{
								// Skip ']'
								inSquareBrackets = false;
								// ']' consumes no value character. An unmatched '[' leaves bracket
								// mode on until the pattern ends.
								p++;
							}
						}
				}

				// If fieldvalue was not matched fully, and last pattern character is '%'
				// with any count -> wildcard at the end so its matched.
				if (f == fieldvalue.Length)
				{
					// Only trailing '%' characters may remain once the value is used up. For
					// example, "ab%%" against "ab" matches.
					while (p < pattern.Length)
					{
						if (pattern[p] != '%')
							break;
						p++;
					}
				}

				// A match needs both sides fully consumed. A leftover pattern character, or
				// leftover value characters, means no match.
				return (f == fieldvalue.Length && p == pattern.Length);
			}

			/// <summary>
			/// There is a difference between this filter ('general filter') and 'typefilter.
			/// A typefilter requires iterating over the 'real' instances of that type instead
			/// of iterating over all existing object instances and checking the filter.
			/// Since this filter is acting on 'layer 1' (i.e. working on database level), 
			/// we will return false here.
			/// </summary>
			/// <returns>true if only specific types are iterated - returns always false.</returns>
			public bool IterateOverSpecificTypes()
			{
				return false;
			}

			/// <summary>
			/// Get the filter expression for this filter used in the query. A filter expression defines the condition of the filter operation.
			/// </summary>
			/// <param name="manager">The Managers for the query.</param>
			/// <param name="iterator">The Iterator for the query.</param>
			/// <returns><see cref="FilterExpression"/></returns>
			public FilterExpression GetFilterExpression(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				// The three arguments are, in order: attribute reference, pattern and the
				// case-sensitivity flag.
				IList<FilterExpression> args = new List<FilterExpression>(3);

				if (manager == null)
					throw new ArgumentNullException("manager");

				// If the property is not found in the manager's type info, attributeInfo is null
				// and is still passed into the reference expression.
				Siemens.Automation.ObjectFrame.Meta.IAttributeInfo attributeInfo = MemberSelectorHelpers.GetAttributeInfo(manager.ManagerInfo.PeObjectTypeInfo, this.PropertyName);
				args.Add(new Siemens.Automation.ObjectFrame.Filter.AttributeReferenceExpression(attributeInfo, iterator));
				args.Add(new ConstantExpression(this.m_pattern));

				// Tells the DT engine if LIKE should be case sensitive (true) 
				// or not (false).
				args.Add(new ConstantExpression(false));

				return FunctionExpression.Create("LIKE", args);
			}

			/// <summary>
			/// Since we don't need any expression stuff this method will be implemented as a dummy.
			/// </summary>
			/// <param name="manager"></param>
			/// <param name="iterator"></param>
			/// <returns></returns>
			public IList<Siemens.Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				return null;
			}

			/// <summary>
			/// Does not return any starting objects for the filter.
			/// </summary>
			/// <param name="manager">The HmiObjects manager to retrieve the objects from.</param>
			/// <returns>null</returns>
			public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
			{
				return null;
			}

			/// <summary>
			/// Creates a copy of the instance of <b>LikeFilter</b>.
			/// </summary>
			/// <returns>A copy of this instance.</returns>
			public virtual object Clone()
			{
				// The clone has no member selector attached.
				return new LikeFilter(this.m_propertyName, this.m_pattern);
			}

            #endregion

            #region Protected Methods

			/// <summary>
			/// Overridden in derived to return the text a single Hmi object.
			/// </summary>
			/// <param name="hmiObject">The Hmi object for which to return the text.</param>
			/// <returns>The text the Hmi object currently holds in the is:text property.</returns>
			protected virtual string GetText(IHmiObject hmiObject)
			{
				string text = null;

				IPropertyAccess pa = hmiObject as IPropertyAccess;
				if (pa != null)
				{
					PropertyResults pr;
					object property = pa.GetProperty(this.m_propertyName, out pr);
					if (pr == PropertyResults.Successfull)
					{
						text = property as String;
					}
				}

				return text;
			}

			#endregion
		}
    #endregion

    #region LinkedObjectsFilter
		/// <summary>
		/// Filter to iterate over all objects linked to another object.
		/// </summary>
		/// <example>
		/// Sample usage:
		/// <code>
		/// using Siemens.Welrator.Hmi.LibraryI.System.Engine;
		/// using Siemens.Welrator.Engine.MetaModel;
		/// using Siemens.Welrator.Hmi.Utah.Common.Base;
		/// LinkedObjectsFilter filter = new LinkedObjectsFilter("AlarmClassMemberRelation", alarmClass.ObjectChildren);
		/// IHmiObjectBrowser browser = new HmiObjectBrowser(alarmClass.Context);
		/// browser.MemberSelector = Selector.Create(filter);
		/// IHmiObjectCollection controls = browser.GetObjects();
		/// </code>
		/// </example>
		public class LinkedObjectsFilter : IMemberSelectorFilter, ICloneable, Siemens.Automation.Basics.Browsing.IBrowsingFilter
		{
			#region private callbacks of IMemberSelectorFilter

			/// <summary>
			/// only used if the 'LINQ reporting' functionality is on:
			/// Need to decides weither the Hmi object matches the filter.
			/// </summary>
			/// <param name="hmiObject"></param>
			/// <returns></returns>
			public bool MatchesFilter(IHmiObject hmiObject)
			{
				// Note: Generic implementation only works for BrowsableProvider
				return true;
			}

			/// <summary>
			/// If 'true', the Manager and DataProvider may iterate only over the specific types of 
			/// nodes that define this filter, instead of over all nodes and then doing a general 
			/// check.  (Manager decides, based on whether it can do this for all filters.)  The 
			/// Manager will still call IsMatch in all cases, so for the final check it only needs 
			/// to do a general check for additional criteria that are not defined in the more 
			/// specific filter types, and it can skip the initial check if this value is true.
			///
			/// Used only with Default Managers and Providers, not BrowsableProvider.
			/// </summary>
			/// <returns></returns>
			public bool IterateOverSpecificTypes()
			{
				return false;
			}

			/// <summary>
			/// Get the filter expression for this filter used in the query. A filter expression defines the condition of the filter operation.
			/// </summary>
			/// <param name="manager">The Managers for the query.</param>
			/// <param name="iterator">The Iterator for the query.</param>
			/// <returns><see cref="FilterExpression"/></returns>
			public FilterExpression GetFilterExpression(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				// Not supported by standard objectframe providers.
				return null;
			}

			/// <summary>
			/// Since we don't need any expression stuff this method will be implemented as a dummy.
			/// </summary>
			/// <param name="manager"></param>
			/// <param name="iterator"></param>
			/// <returns></returns>
			public IList<Siemens.Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
			{
				return null;
			}

			/// <summary>
			/// Does not return any starting objects for the filter.
			/// </summary>
			/// <param name="manager">The HmiObjects manager to retrieve the objects from.</param>
			/// <returns>null</returns>
			public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
			{
				return null;
			}

			/// <summary>
			/// Creates a copy of the instance of <b>LinkedObjectsFilter</b>.
			/// </summary>
			/// <returns>A copy of this instance.</returns>
			public object Clone()
			{
				// The clone shares the same linkedObjects array and gets a new FilterId from the
				// delegated constructor.
				return new LinkedObjectsFilter(this.relationName, this.linkedObjects, this.useWithNot);
			}
			#endregion

			#region private members

			/// <summary>
			/// Name of the relation to check.
			/// </summary>
			private string relationName;

			/// <summary>
			/// Objects which own the linked objects to search for.
			/// </summary>
			private IBrowsable[] linkedObjects;

			/// <summary>
			/// Context for the filter.
			/// </summary>
			IHmiObjectMemberSelector memberSelector;

			private Guid m_FilterId;

			private bool useWithNot;
			#endregion

			#region construction
			/// <summary>
			/// Construct a new instance with a given relation name.
			/// </summary>
			/// <param name="relationName">Name of the relation to check</param>
			/// <param name="linkedObjects">The object which own the linked objects</param>
			/// <exception cref="ArgumentException">If the type of linkedObjects is invalid or the relation name is invalid, or there are no linkedObjects</exception>
			public LinkedObjectsFilter(string relationName, IBrowsable[] linkedObjects)
			{
				// Validate the linkedObjects param
				if (linkedObjects == null)
				{
					throw new ArgumentException("linkedObjects is null.");
				}

				if (linkedObjects.Length == 0)
				{
					throw new ArgumentException("No linkedObjects provided.");
				}

				// Only the first element is checked to be an ICoreObject. Its context resolves the
				// relation name for all the objects.
				ICoreObject coreObject = linkedObjects[0] as ICoreObject;
				if (coreObject == null)
				{
					throw new ArgumentException("Invalid browsable object.");
				}

				// Validate the relation info from the Hmi object
				IRelationInfo relationInfo = coreObject.Context.Meta.GetRelation(relationName);
				if (relationInfo == null)
				{
					throw new ArgumentException("Invalid relation name '" + relationName + "'.");
				}

				// Everything seems to be okay.
				this.relationName = relationName;
				this.linkedObjects = linkedObjects;
				// Each instance, including each clone, gets a fresh id, so two filters built from
				// the same arguments still have different ids.
				m_FilterId = Guid.NewGuid();
			}

			/// <summary>
			/// Construct a new instance with a relation name with a mode
			/// </summary>
			/// <param name="relationName">Name of the relation to check</param>
			/// <param name="linkedObjects">The object which own the linked objects</param>
			/// <param name="useWithNot">if it is true: return all objects which is not linked objects</param>
			public LinkedObjectsFilter(string relationName, IBrowsable[] linkedObjects, bool useWithNot)
				: this(relationName, linkedObjects)
			{
				this.useWithNot = useWithNot;
			}

			/// <summary>
			/// Gets the unique identifier for this browsing filter.
			/// </summary>
			public Guid FilterId
			{
				get { return m_FilterId; }
			}

			bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
			{
				// The real linked-object test is carried only by the expression tree. Evaluated
				// directly, this filter accepts everything.
				return true;
			}

			object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
			{
				if (treeGenerator == null)
				{
					throw new ArgumentNullException("treeGenerator");
				}

				// Invert?
				if (this.useWithNot)
					return treeGenerator.NotOperation(treeGenerator.LinkedObjectOperation(relationName, linkedObjects));
				else
					return treeGenerator.LinkedObjectOperation(relationName, linkedObjects);
			}

			IBrowsingFilter IBrowsingFilter.Clone()
			{
			  return this.Clone() as IBrowsingFilter;
			}
			#endregion

			#region IMemberSelectorFilter Members

			/// <summary>
			/// Gets or sets the hmi object member selector.
			/// </summary>
			/// <value>The hmi object member selector.</value>
			public IHmiObjectMemberSelector MemberSelector
			{
				get
				{
					return this.memberSelector;
				}
				set
				{
					this.memberSelector = value;
				}
			}
			#endregion
		}
	#endregion

    #region HasLinkedObjectsFilter
    /// <summary>
    /// Filter to iterate over all objects which have another object linked to (not the opposite)
    /// </summary>
    /// <example>
    /// Sample usage:
    /// <code>
    /// using Siemens.Welrator.Engine.MetaModel;
    /// using Siemens.Welrator.Hmi.Utah.Common.Base;
    /// HasLinkedObjectsFilter filter = new HasLinkedObjectsFilter("ObjectChildren");
    /// IHmiObjectBrowser browser = new HmiObjectBrowser(project.Context);
    /// browser.MemberSelector = Selector.Create(filter);
    /// IHmiObjectCollection folders = browser.GetObjects();
    /// </code>
    /// </example>
    public class HasLinkedObjectsFilter : IMemberSelectorFilter, ICloneable, Siemens.Automation.Basics.Browsing.IBrowsingFilter
    {
        #region construction
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <param name="relationName">Name of the relation to check.</param>
        /// <exception cref="ArgumentNullException">If the given relation name is null</exception>
        /// <exception cref="ArgumentException">If the given <paramref name="relationName"/> is an empty string</exception>
        public HasLinkedObjectsFilter(string relationName)
        {
            if (relationName == null)
            {
                throw new ArgumentNullException("relationName");
            }

            if (relationName.Length == 0)
            {
                throw new ArgumentException("Need a valid relation name.", "relationName");
            }

            m_RelationName = relationName;
        }

        /// <summary>
        /// Construct a new instance with useWithNot
        /// </summary>
        /// <param name="relationName">The relation name</param>
        /// <param name="useWithNot">if it is true: return all objects that have no links</param>
        public HasLinkedObjectsFilter(string relationName, bool useWithNot)
            : this(relationName)
        {
            m_UseWithNot = useWithNot;
        }

        /// <summary>
        /// The id stays Guid.Empty for every instance, so unlike LinkedObjectsFilter the id does
        /// not tell instances apart.
        /// </summary>
        private Guid m_FilterId = Guid.Empty;

        /// <summary>
        /// Gets the unique identifier for this browsing filter.
        /// </summary>
        public Guid FilterId
        {
            get { return m_FilterId; }
        }
        #endregion

        #region IBrowsingFilter Member
        /// <summary>
        /// Indicates whether or not a given browsable object can be included in result sets.
        /// </summary>
        bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
        {
            bool matches = false;
            if (browsable != null)
            {
                // FilterDoubled asks the browsable to remove duplicate related objects. Only
                // whether the collection is non-empty matters here.
                IBrowsableCollection relatedObjects = browsable.GetRelatedObjects(new string[] { m_RelationName }, null, null, null, BrowsableCollectionBehavior.FilterDoubled);
                matches = (relatedObjects != null) && (relatedObjects.Count > 0);
            }

            // With the inverted mode, a null browsable counts as a match.
            if (m_UseWithNot)
            {
                return !matches;
            }

            return matches;
        }

        /// <summary>
        /// Returns an expression tree that literally represents this object.
        /// </summary>
        object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            if (m_UseWithNot)
            {
                return treeGenerator.NotOperation(treeGenerator.HasLinksOperation(m_RelationName));
            }

            return treeGenerator.HasLinksOperation(m_RelationName);
        }

        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return this.Clone() as IBrowsingFilter;
        }
        #endregion

        /// <summary>
        /// Create another instance based on the current one.
        /// </summary>
        /// <returns>The created instance.</returns>
        public object Clone()
        {
            return new HasLinkedObjectsFilter(m_RelationName, m_UseWithNot);
        }

        /// <summary>
        /// Generates a filter expression.
        /// </summary>
        /// <param name="treeGenerator">Generates filter expressions.</param>
        /// <returns>The created expression.</returns>
        public object GetExpressionTree(Siemens.Automation.Basics.Browsing.IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator", "Parameter IExpressionTreeGenerator treeGenerator is null");
            }

            // This public overload ignores m_UseWithNot, whereas the explicit IBrowsingFilter
            // version applies the NOT.
            return treeGenerator.HasLinksOperation(m_RelationName);
        }

        /// <summary>
        /// Determines whether the browsable matches a filter
        /// </summary>
        /// <param name="browsable">The browsable which should be checked</param>
        /// <returns>True if the browsable matches the filter</returns>
        public bool MatchesFilter(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
        {
            // This public overload also ignores m_UseWithNot, and a null browsable never matches.
            if (browsable != null)
            {
                IBrowsableCollection relatedObjects = browsable.GetRelatedObjects(new string[] { m_RelationName }, null, null, null, BrowsableCollectionBehavior.FilterDoubled);
                return (relatedObjects != null) && (relatedObjects.Count > 0);
            }

            return false;
        }

        #region IMemberSelectorFilter members
        /// <summary>
        /// Gets or sets the hmi object member selector.
        /// </summary>
        /// <value>The hmi object member selector.</value>
        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return m_MemberSelector;
            }
            set
            {
                m_MemberSelector = value;
            }
        }

        /// <summary>
        /// not used in BrowsableProvider
        /// </summary>
        /// <param name="hmiObject"></param>
        /// <returns></returns>
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            // Note: Generic implementation only works for BrowsableProviders
            return true;
        }

        /// <summary>
        /// not used in BrowsableProvider
        /// </summary>
        public bool IterateOverSpecificTypes()
        {
            return false;
        }

        /// <summary>
        /// not used in BrowsableProvider
        /// </summary>
        public Siemens.Automation.ObjectFrame.Filter.FilterExpression GetFilterExpression(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
        {
            return null;
        }

        /// <summary>
        /// not used in BrowsableProvider
        /// </summary>
        public IList<Siemens.Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Siemens.Automation.ObjectFrame.Filter.Iterator iterator)
        {
            return null;
        }

        /// <summary>
        /// not used in BrowsableProvider
        /// </summary>
        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }
        #endregion

        #region Private methods and members

        /// <summary>
        /// Is it use without not ?
        /// </summary>
        private bool m_UseWithNot;

        /// <summary>
        /// The relation name to check for existance.
        /// </summary>
        private string m_RelationName;

        /// <summary>
        /// The hmi object member selector.
        /// </summary>
        private IHmiObjectMemberSelector m_MemberSelector;

        #endregion
    }
    #endregion
}
