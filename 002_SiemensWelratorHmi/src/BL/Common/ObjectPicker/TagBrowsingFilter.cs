using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.ObjectPicker
{
    /// <summary>
    /// List filter that hides type-instance objects from the tag picker; objects that are not core
    /// objects are kept.
    /// </summary>
    internal class TagBrowsingFilter : IBrowsingFilter
    {
        #region Members

        // Filter id must be the same as the one the framework uses on other places.
        private readonly Guid s_FilterId = new Guid("3ec46275-b17d-4544-837e-523292cd5bcc");

        #endregion

        #region IBrowsingFilter Members

        public Guid FilterId
        {
            get { return s_FilterId; }
        }

        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsingFilter.Clone"/>
        public IBrowsingFilter Clone()
        {
            // return a clone of this filter
            return new TagBrowsingFilter();
        }

        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            // Null means no expression tree, so filtering runs only through MatchesFilter.
            return null;
        }

        /// <see cref="IBrowsingFilter.MatchesFilter"/>
        public bool MatchesFilter(IBrowsable browsable)
        {
            // Hidden only when the object has core attributes and InstanceOf is set; a missing
            // attribute set counts as a match.
            if (browsable is ICoreObject co && (co.GetAttributeSet(typeof(ICoreAttributes)) is ICoreAttributes coreAttributes) && coreAttributes.InstanceOf != null)
            {
                // Tref
                return false;
            }

            return true;
        }

        #endregion
    }
}
