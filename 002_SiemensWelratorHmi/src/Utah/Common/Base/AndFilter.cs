/*
 * Combines several member-selector filters with logical AND. It is used for in-memory checks on
 * HMI objects and browsable items, for object-frame query expressions and for browsing expression
 * trees. The child filters are kept in one list, and assigning this filter's MemberSelector passes
 * the same selector down to every child. Iterators and start objects are delegated to
 * MemberSelectorHelpers over that list, and each instance gets a fresh FilterId when it is built.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
    using System.Collections;

    public class AndFilter : IMemberSelectorFilter, ICloneable, IBrowsingFilter
	{

		#region Construction and Destruction

		/// <summary>
		/// The array is cast to the non-generic IList so that overload is chosen. An array
		/// implements both IList and IList&lt;T&gt;, so the call would otherwise be ambiguous.
		/// </summary>
		public AndFilter(IMemberSelectorFilter left, IMemberSelectorFilter right) :
			this((IList)new IMemberSelectorFilter[] { left, right })
		{
		}

		/// <summary>
		/// Entries are converted with as, so each entry must be an IMemberSelectorFilter. A null
		/// list leaves m_Filters null.
		/// </summary>
		public AndFilter(IList filters)
		{
			if (filters != null)
			{
				m_Filters = new List<IMemberSelectorFilter>();
				for (int i = 0; i < filters.Count; i++)
				{
					IMemberSelectorFilter filter = filters[i] as IMemberSelectorFilter;
					// m_MemberSelector is still unset at this point, so each child's selector is
					// set to null until MemberSelector is assigned on this filter.
					filter.MemberSelector = MemberSelector;
					m_Filters.Add(filter);
				}
			}
			m_Guid = Guid.NewGuid();
		}

		public AndFilter(IList<IMemberSelectorFilter> filters)
		{
			if (filters != null)
			{
				m_Filters = new List<IMemberSelectorFilter>();
				for (int i = 0; i < filters.Count; i++)
				{
					IMemberSelectorFilter filter = filters[i];
					filter.MemberSelector = MemberSelector;
					m_Filters.Add(filter);
				}
			}
			m_Guid = Guid.NewGuid();
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The clone gets a new list holding the same child filter instances. Setting the clone's
		/// MemberSelector therefore also writes to those shared children.
		/// </summary>
		public object Clone()
		{
			AndFilter clone = new AndFilter(m_Filters);
			clone.MemberSelector = MemberSelector;
			return clone;
		}

		#endregion

		#region IMemberSelectorFilter Members

		public IHmiObjectMemberSelector MemberSelector
		{
			get { return m_MemberSelector; }
			set
			{
				m_MemberSelector = value;
				if (m_Filters != null)
				{
					foreach (IMemberSelectorFilter filter in m_Filters)
					{
						filter.MemberSelector = MemberSelector;
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when every child matches, and the loop stops at the first false. An
		/// empty list gives true and a null list gives false. Example: children answering true,
		/// false, true stop after the second call with false.
		/// </summary>
		public bool MatchesFilter(IHmiObject hmiObject)
		{
			bool result = false;
			if (m_Filters != null)
			{
				result = true;
				for (int i = 0; result && i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					result &= filter.MatchesFilter(hmiObject);
				}
			}

			return result;
		}

		public bool IterateOverSpecificTypes()
		{
			return MemberSelectorHelpers.IterateOverSpecificTypes(m_Filters);
		}

		/// <summary>
		/// A child that yields no expression is skipped rather than making the whole result null,
		/// so the query is the AND of the remaining expressions. Example: A, null, B gives
		/// LogicalAnd(A, B). If no child yields an expression, the result is null.
		/// </summary>
		public Automation.ObjectFrame.Filter.FilterExpression GetFilterExpression(IHmiObjects manager, Automation.ObjectFrame.Filter.Iterator iterator)
		{
			Automation.ObjectFrame.Filter.FilterExpression result = null;

			if (m_Filters != null)
			{
				for (int i = 0; i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					if (filter != null)
					{
						Automation.ObjectFrame.Filter.FilterExpression expression = filter.GetFilterExpression(manager, iterator);
						if (expression != null)
						{
							if (result != null)
							{
								result = new LogicalAndExpression(result, expression);
							}
							else
							{
								result = expression;
							}
						}
					}
				}
			}

			return result;
		}

		public IList<Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Automation.ObjectFrame.Filter.Iterator iterator)
		{
			return MemberSelectorHelpers.GetIterators(m_Filters, iterator, manager);
		}

		public IList<Automation.ObjectFrame.ICoreObject> GetStartObjects(IHmiObjects manager)
		{
			return MemberSelectorHelpers.GetStartObjects(m_Filters, null, manager);
		}

		#endregion

		#region IBrowsingFilter Members

		Automation.Basics.Browsing.IBrowsingFilter Automation.Basics.Browsing.IBrowsingFilter.Clone()
		{
			AndFilter clone = new AndFilter(m_Filters);
			clone.MemberSelector = MemberSelector;
			return clone;
		}

		public Guid FilterId
		{
			get { return m_Guid; }
		}

		public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
		{
			if (treeGenerator == null)
			{
				throw new ArgumentNullException("treeGenerator");
			}
			object result = null;
			if (m_Filters != null)
			{
				for (int i = 0; i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					if (filter is IBrowsingFilter)
					{
						object expressionTree = ((IBrowsingFilter)filter).GetExpressionTree(treeGenerator);

						if (expressionTree != null)
						{
							result = result != null ? treeGenerator.AndOperation(result, expressionTree) : expressionTree;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Children that are not IBrowsingFilter are ignored. A null list, or a list without
		/// browsing children, therefore matches every item.
		/// </summary>
		public bool MatchesFilter(IBrowsable browsable)
		{
			bool result = true;
			if (m_Filters != null)
			{
				for (int i = 0; result && i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					if (filter is IBrowsingFilter)
					{
						result &= ((IBrowsingFilter)filter).MatchesFilter(browsable);
					}
				}
			}
			return result;
		}

		#endregion

		private Guid m_Guid;
		private IHmiObjectMemberSelector m_MemberSelector;
		private IList<IMemberSelectorFilter> m_Filters;
	}
}
