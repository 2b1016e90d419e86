/*
 * Combines member-selector filters with logical OR. It serves in-memory matching of HMI objects
 * and browsable items, object-frame query expressions and browsing expression trees. The children
 * share the member selector assigned to this filter, iterators and start objects are delegated to
 * MemberSelectorHelpers, and each instance gets a new FilterId.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Filter;
using Iterator = Siemens.Automation.ObjectFrame.Filter.Iterator;
using ICoreObject=Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.Collections;

	public class OrFilter : IMemberSelectorFilter, ICloneable, IBrowsingFilter
	{

		/// <summary>
		/// Routes through the array constructor, which casts to the non-generic IList to pick that
		/// overload. The array also implements IList&lt;T&gt;, so a direct call would be ambiguous.
		/// </summary>
		public OrFilter(IMemberSelectorFilter left, IMemberSelectorFilter right) :
			this(new IMemberSelectorFilter[] { left, right })
		{
		}

		public OrFilter(IList filters)
		{
			if (filters != null)
			{
				m_Filters = new List<IMemberSelectorFilter>();
				for (int i = 0; i < filters.Count; i++)
				{
					IMemberSelectorFilter filter = filters[i] as IMemberSelectorFilter;
					// m_MemberSelector is still unset here, so each child's selector is set to
					// null until MemberSelector is assigned on this filter.
					filter.MemberSelector = MemberSelector;
					m_Filters.Add(filter);
				}
			}
			m_Guid = Guid.NewGuid();
		}

		public OrFilter(IMemberSelectorFilter[] filters) :
			this((IList)filters)
		{
		}

		public OrFilter(IList<IMemberSelectorFilter> filters)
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

		#region ICloneable Members

		/// <summary>
		/// The clone holds the same child instances in a new list, so setting the clone's
		/// MemberSelector also writes to those children.
		/// </summary>
		public object Clone()
		{
			OrFilter clone = new OrFilter(m_Filters);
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
		/// Stops at the first child that matches. A null or empty list gives false. Example:
		/// children answering false, true, false stop after the second call with true.
		/// </summary>
		public bool MatchesFilter(IHmiObject hmiObject)
		{
			bool result = false;
			if (m_Filters != null)
			{
				for (int i = 0; i < m_Filters.Count && !result; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					result = filter.MatchesFilter(hmiObject);
				}
			}
			return result;
		}

		public bool IterateOverSpecificTypes()
		{
			return MemberSelectorHelpers.IterateOverSpecificTypes(m_Filters);
		}

		public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
		{
			FilterExpression result = null;

			// A child that yields no expression leaves the OR unconstrained, so null is returned.
			// A null result adds no query constraint, so it can match
			// more objects than MatchesFilter would accept.
			if (m_Filters != null && 0 < m_Filters.Count)
			{
				for (int i = 0; i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					if (filter != null)
					{
						FilterExpression expression = filter.GetFilterExpression(manager, iterator);
						if (expression == null)
						{
							return null;
						}
						if (expression != null)
						{
							if (result != null)
							{
								// Example: children giving A, B and C produce
								// LogicalOr(LogicalOr(A, B), C).
								result = new LogicalOrExpression(result, expression);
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

		public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
		{
			return MemberSelectorHelpers.GetIterators(m_Filters, iterator, manager);
		}

		public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
		{
			return MemberSelectorHelpers.GetStartObjects(m_Filters, null, manager);
		}

		#endregion

		#region IBrowsingFilter Members

		Automation.Basics.Browsing.IBrowsingFilter Automation.Basics.Browsing.IBrowsingFilter.Clone()
		{
			OrFilter clone = new OrFilter(m_Filters);
			clone.MemberSelector = MemberSelector;
			return clone;
		}

		public Guid FilterId
		{
			get { return m_Guid; }
		}

		/// <summary>
		/// Unlike GetFilterExpression, a child whose tree is null is skipped here instead of making
		/// the whole result null. Children that are not IBrowsingFilter are skipped as well.
		/// </summary>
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
							result = result != null ? treeGenerator.OrOperation(result, expressionTree) : expressionTree;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only IBrowsingFilter children are consulted, and the loop stops at the first match. If
		/// there are none, the result is false.
		/// </summary>
		public bool MatchesFilter(IBrowsable browsable)
		{
			bool result = false;
			if (m_Filters != null)
			{
				for (int i = 0; !result && i < m_Filters.Count; i++)
				{
					IMemberSelectorFilter filter = m_Filters[i];
					if (filter is IBrowsingFilter)
					{
						result = ((IBrowsingFilter)filter).MatchesFilter(browsable);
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
