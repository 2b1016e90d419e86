/*
 * Matches browsable items and builds browsing expression trees by one HMI type. That type is
 * mapped through InfoPool to its primary core type name for the given context. The HMI type name
 * comes from the first entry of the inherited Types collection.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.Hmi.Utah.Project;

    public class HmiTargetTypeFilter : HmiTypeFilter, IBrowsingFilter
    {
        #region Construction

        public HmiTargetTypeFilter(Type targetHmiType, IContext context)
            : base(targetHmiType)
        {
            m_Context = context;
            // Each instance gets its own FilterId, like the NewGuid ids used by the other
            // filters.
            m_GuiID = Guid.NewGuid();
        }

        #endregion

        #region ICloneable members

        /// <summary>
        /// The stored type name is resolved back to a Type to build the clone, and the clone gets
        /// its own new FilterId.
        /// </summary>
        public override object Clone()
        {
            return new HmiTargetTypeFilter(TypeResolver.Resolve(this.TargetHmiTypeName), m_Context);
        }

        #endregion

        #region IBrowsingFilter members

        public bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            // Uses exact, case-sensitive string equality between the mapped core type name and the
            // item's type name.
            return GetCoreTypeFullName(this.TargetHmiTypeName) == browsable.GetBrowsableType().TypeName;
        }

        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator", "Parameter IExpressionTreeGenerator treeGenerator is null");
            }

            return treeGenerator.TargetTypeOperation(GetCoreTypeFullName(this.TargetHmiTypeName));
        }

        Automation.Basics.Browsing.IBrowsingFilter Automation.Basics.Browsing.IBrowsingFilter.Clone()
        {
            return (Automation.Basics.Browsing.IBrowsingFilter)this.Clone();
        }

        public Guid FilterId
        {
            get
            {
                return m_GuiID;
            }
        }

        #endregion IBrowsingFilter members

        #region Private methods

        /// <summary>
        /// Reads only the first entry; an entry that is not a string gives null.
        /// </summary>
        private string TargetHmiTypeName
        {
            get
            {
                return Types[0] as string;
            }
        }

        /// <summary>
        /// Falls back to the HMI type name itself when InfoPool returns no core type name.
        /// </summary>
        private string GetCoreTypeFullName(string hmiTypeName)
        {
            string coreTypeName = InfoPool.Instance.GetPrimaryCoreTypeFullName(hmiTypeName, m_Context);
            return coreTypeName == null ? hmiTypeName : coreTypeName;
        }

        #endregion Private methods

        private readonly Guid m_GuiID;
        private readonly IContext m_Context;
    }
}
