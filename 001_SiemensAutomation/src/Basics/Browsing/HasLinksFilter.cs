using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A relationship filter matching a browsable's related objects for existence in a relationship defined by the relation name.
    /// </summary>
    /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/BrowsableFilter.htm">Browsable Object Filters</seealso>
    [PublicUse]
    public sealed class HasLinksFilter : GenericFilter
    {
        #region fields
        /// <summary>
        /// The name is validated in the constructor as non-null and non-empty.
        /// </summary>
        private string m_RelationName;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the HasLinksFilter class.
        /// </summary>
        /// <param name="relationName">The name of the relation.</param>
        /// <exception cref="ArgumentNullException"><paramref name="relationName"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="relationName"/> is an empty string.</exception>
        public HasLinksFilter(string relationName)
        {
            // Null and empty names raise different exception types.
            if (relationName == null)
            {
                throw new ArgumentNullException("relationName");
            }
            else if (relationName.Length == 0)
            {
                throw new ArgumentException("Need a valid relation name.", "relationName");
            }

            m_RelationName = relationName;
        }
        #endregion
        #region overrides: GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>True if the browsable has related objects using the relation supported by the browsable, otherwise; false.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Browsing.htm">Browsing Objects</seealso>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            // A snapshot is requested and disposed after the count check, so no live collection
            // outlives the test.
            using (IBrowsableCollection collection = browsable.GetRelatedObjects(new string[] { m_RelationName }, null, null, null, BrowsableCollectionBehavior.Snapshot))
            {
                // check if object is null before trying to access property
                if ((collection != null) && collection.Count > 0)
                {
                    // One related object is enough for a match.
                    return true;
                }
            }

            // A null collection or an empty relation both give false.
            return false;
        }

        /// <summary>
        /// Gets a model of the filter.
        /// </summary>
        /// <param name="treeGenerator">Generator for the expression tree representation of the filter.</param>
        /// <returns>An expression tree representation of the filter.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Expressions.htm">Expressions and Filters</seealso>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using null check
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            // Only the relation name goes into the tree.
            return treeGenerator.HasLinksOperation(m_RelationName);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        protected override IBrowsingFilter Clone()
        {
            // The clone is rebuilt from the name and keeps the same FilterId.
            HasLinksFilter clone =
            new HasLinksFilter(m_RelationName);
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
