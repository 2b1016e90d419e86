/*
 * Combines the filters of a member selector into one expression tree for browsing and tests single
 * browsable objects against them. Tree building ANDs together the trees of the browsing filters.
 * When a data-type filter is present, it receives several such combined trees, some with and some
 * without linked-objects filters, and decides how to join them. Matching hands the object's
 * instance proxy to the base selector's filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
using Description=System.ComponentModel.DescriptionAttribute;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// For searching objects by constraint expression tree.
    /// </summary>
    public class BrowsingMemberSelector : MemberSelector
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingMemberSelector"/> class.
        /// </summary>
        public BrowsingMemberSelector()
		{
		}

		/// <summary>
		/// Used by Clone to build a selector with the given filters and sort criteria.
		/// </summary>
		protected BrowsingMemberSelector( System.Collections.IList filters, MemberSelectorSortCriteria sortCriteria ) : base( filters, sortCriteria )
		{
		}
        #endregion

        #region MemberSelector Members

        /// <summary>
        /// Returns a copy of this selector with cloned filters.
        /// </summary>
        /// <returns>A clone.</returns>
        public override object Clone( )
		{
			IList<IMemberSelectorFilter> theFilters = new List<IMemberSelectorFilter>( );
			if( this.Filters != null )
			{
				for( int i = 0; i < this.Filters.Count; i++ )
				{
					// Filters that are not cloneable are left out of the copy, so the clone can
					// hold fewer filters than this selector.
					ICloneable cloneable = this.Filters[i] as ICloneable;
					if( cloneable != null )
					{
                        theFilters.Add(cloneable.Clone() as IMemberSelectorFilter);
					}
				}
			}
			return new BrowsingMemberSelector( (IList)theFilters, this.SortCriteria );
        }

        public override object DoGetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            IHmiDataTypeFilter hmiDataTypeFilter = null;
            object result = null;
            hmiDataTypeFilter = GetHmiDataTypeFilterFromFilters();
            if (hmiDataTypeFilter != null)
            {
                // The first two trees include linked-objects filters and the last two leave them
                // out. Each call builds a fresh tree. The data-type filter itself never appears in
                // these trees.
                result = hmiDataTypeFilter.GetExpressionTree(treeGenerator, this.BuildSubResult(treeGenerator), this.BuildSubResult(treeGenerator), this.BuildSubResult(treeGenerator, /*loadSpecialFilter*/false), this.BuildSubResult(treeGenerator, false));
            }
            else
            {
                result = this.BuildSubResult(treeGenerator);
            }

            return result;
        }

        public override bool DoMatchesFilter(IBrowsable browsable)
        {
            IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromBrowsable(browsable);
            // Objects with no HMI base object or no instance proxy are let through rather than
            // rejected.
            if(hmiObject == null || hmiObject.InstanceProxy == null)
            {
                return true;
            }
            return this.MatchesFilter(hmiObject.InstanceProxy);
        }

        #endregion

        private IHmiDataTypeFilter GetHmiDataTypeFilterFromFilters()
        {
            // Only the first data-type filter in list order is used.
            foreach (IMemberSelectorFilter filter in this.Filters)
            {
                if (filter is IHmiDataTypeFilter)
                {
                    return filter as IHmiDataTypeFilter;
                }
            }
            return null;
        }
        private object BuildSubResult(IExpressionTreeGenerator treeGenerator)
        {
            return this.BuildSubResult(treeGenerator, true);
        }
        private object BuildSubResult(IExpressionTreeGenerator treeGenerator, bool loadSpecialFilter)
        {
            object result = null;
            foreach (IMemberSelectorFilter filter in this.Filters)
            {
                // Data-type filters are skipped because DoGetExpressionTree hands them these
                // sub-results instead. Filters that are not browsing filters add nothing.
                if (filter is IBrowsingFilter && !(filter is IHmiDataTypeFilter))
                {
                    if (loadSpecialFilter || !(filter is LinkedObjectsFilter))
                    {
                        object treeExpression = ((IBrowsingFilter)filter).GetExpressionTree(treeGenerator);
                        if (treeExpression != null)
                        {
                            // Filters whose tree is null add no condition. If no filter adds one,
                            // the result is null.
                            result = result != null ? treeGenerator.AndOperation(result, treeExpression) : treeExpression;
                        }
                    }
                }
            }

            return result;
        }
    }
}
