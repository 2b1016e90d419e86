/*
 * Inverts a single wrapped filter for in-memory matching, query expressions and browsing
 * expression trees, and passes the member selector down to it. Type iteration, iterators and start
 * objects are delegated unchanged to the wrapped filter, not inverted.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Filter;
using Iterator = Siemens.Automation.ObjectFrame.Filter.Iterator;
using ICoreObject=Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.Collections;
    using System.Collections.Generic;

	public class NotFilter : IMemberSelectorFilter, ICloneable, IBrowsingFilter
	{
		#region Construction and Destruction

		public NotFilter(IMemberSelectorFilter baseFilter)
		{
			if (baseFilter == null)
			{
				throw new ArgumentNullException("baseFilter");
			}

			m_BaseFilter = baseFilter;
			// MemberSelector is still unset at this point, so the base filter's selector is set to
			// null until one is assigned here.
			m_BaseFilter.MemberSelector = MemberSelector;

			m_Guid = Guid.NewGuid();
		}

		#endregion 

		#region ICloneable Members

		/// <summary>
		/// The clone wraps the same base filter instance, so assigning the clone's MemberSelector
		/// also sets the selector of that shared filter.
		/// </summary>
		public object Clone()
		{
			NotFilter clone = new NotFilter(m_BaseFilter);
			clone.MemberSelector = MemberSelector;
			return clone;
		}
		#endregion

		#region IBrowsingFilter Members

		Automation.Basics.Browsing.IBrowsingFilter Automation.Basics.Browsing.IBrowsingFilter.Clone()
		{
			NotFilter clone = new NotFilter(m_BaseFilter);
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

			if (m_BaseFilter is IBrowsingFilter)
			{
				return treeGenerator.NotOperation(((IBrowsingFilter)m_BaseFilter).GetExpressionTree(treeGenerator));
			}

			return null;
		}

		/// <summary>
		/// If the base filter is not an IBrowsingFilter, there is nothing to invert and every item
		/// matches. GetExpressionTree returns null in that case.
		/// </summary>
		public bool MatchesFilter(IBrowsable browsable)
		{
			bool result = true;

			if (m_BaseFilter is IBrowsingFilter)
			{
				result = !((IBrowsingFilter)m_BaseFilter).MatchesFilter(browsable);
			}

			return result;
		}

		#endregion

		#region IMemberSelectorFilter Members

		public IHmiObjectMemberSelector MemberSelector
		{
			get { return m_MemberSelector; }
			set
			{
				// Set this member selector for ourselves
				m_MemberSelector = value;

				// Set this member selector to the base filter
                if (m_BaseFilter != null)
                {
                    m_BaseFilter.MemberSelector = this.MemberSelector;
                }
			}
		}

		/// <summary>
		/// Example: a base filter that accepts an object makes this method return false.
		/// </summary>
		public bool MatchesFilter(IHmiObject hmiObject)
		{
			bool result = true;

			if (m_BaseFilter != null)
			{
				result = !m_BaseFilter.MatchesFilter(hmiObject);
			}

			return result;
		}

		public bool IterateOverSpecificTypes()
		{
			return m_BaseFilter.IterateOverSpecificTypes();
		}

		/// <summary>
		/// A null child expression stays null rather than being negated, so no query term is added.
		/// MatchesFilter still inverts the base result.
		/// </summary>
		public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
		{
			FilterExpression childExpression = m_BaseFilter.GetFilterExpression(manager, iterator);
			return childExpression == null ? null : new NotExpression(childExpression);
		}

		public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
		{
			return m_BaseFilter.GetIterators(manager, iterator);
		}

		public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
		{
			return m_BaseFilter.GetStartObjects(manager);
		}

		#endregion

		#region Private Member

		private Guid m_Guid;
		private IMemberSelectorFilter m_BaseFilter;
		private IHmiObjectMemberSelector m_MemberSelector;

		#endregion
	}
}
