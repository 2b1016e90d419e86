using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing filter that allow to filter object that are derived from a given type
    /// </summary>
    [PublicUse]
    public sealed class TargetTypeFilter : GenericFilter
    {
        /// <summary>
        /// The requested target type name
        /// </summary>
        private string m_TargetTypeName;        

        /// <summary>
        /// Creates new TargetTypeFilter
        /// </summary>
        /// <param name="targetTypeName">The Type to check for. The type is represented by its identifying name</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="targetTypeName"/> is null or empty</exception>
        public TargetTypeFilter(string targetTypeName)
        {
            // throw exceptions if arguments are not valid
            if (targetTypeName == null || targetTypeName.Length == 0)
            {
                // An empty name is also reported as ArgumentNullException.
                throw new ArgumentNullException("targetTypeName");
            }
            this.m_TargetTypeName = targetTypeName;
        }

        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>True if the type of <paramref name="browsable"/> is derived from the requested type, otherwise false</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            // Delegates to the type-based overload below, which also walks base types.
            return this.MatchesFilter(browsable.GetBrowsableType());
        }

        /// <summary>
        /// Returns the expression tree presentation of the browsing filter.
        /// </summary>
        /// <param name="treeGenerator">The expression tree generator which is used for generating the expression tree</param>
        /// <returns>An expression tree node for this browsing filter</returns>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            return treeGenerator.TargetTypeOperation(this.m_TargetTypeName);
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            TargetTypeFilter clone = new TargetTypeFilter(this.m_TargetTypeName);
            this.CloneGuid(clone);
            return clone;
        }

        /// <summary>
        /// Recursive function</summary>
        /// <param name="browsableType">Browsable object type</param>
        /// <returns>true, if the type is satisfied</returns>
        private bool MatchesFilter(IBrowsableTypeInfo browsableType)
        {
            bool returnValue = false;
            // Depth-first walk up the base type graph. It matches when the type itself or any
            // ancestor has exactly the target name, compared ordinal and case-sensitive. Example:
            // C derives from B and B from A, so filter "A" matches C. A null type or a null base
            // type list ends that branch with false. There is no visited set, so a type reachable
            // along several paths is checked once for each path.
            if (browsableType != null)
            {
                if (browsableType.TypeName == this.m_TargetTypeName)
                {
                    returnValue = true;
                }
                else
                {
                    IBrowsableTypeInfo[] baseTypes = browsableType.GetBaseTypes();
                    if (baseTypes != null)
                    {
                        foreach (IBrowsableTypeInfo baseType in baseTypes)
                        {
                            if (this.MatchesFilter(baseType))
                            {
                                returnValue = true;
                                break;
                            }
                        }
                    }
                }
            }
            return returnValue;
        }
    }
}
