using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter matching a browsable's related objects for one from a given set.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is a powerful filter expression limiting the number of objects. The object obtained by the filter match should be marginal to the object count. 
    /// Otherwise the browsing architecture may suffer from performance issues.
    /// </para>
    /// </remarks>
    [PublicImplements]
    public class LinkedObjectFilter : GenericFilter
    {
        #region fields
        private string m_RelationName;
        /// <summary>
        /// This is the caller's array, stored without copying. Later changes to its elements are
        /// seen by this filter and by its clones.
        /// </summary>
        private IBrowsable[] m_LinkedObjects;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the LinkedObjectFilter class.
        /// </summary>
        /// <param name="relationName">The name of the relation.</param>
        /// <param name="linkedObject">The object against which to test the browsable's related objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="relationName"/> or <paramref name="linkedObject"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="relationName"/> is an empty string.</exception>
        public LinkedObjectFilter(string relationName, IBrowsable linkedObject)
            : this(relationName, new IBrowsable[] { linkedObject })
        { }

        /// <summary>
        /// Initializes a new instance of the LinkedObjectFilter class.
        /// </summary>
        /// <param name="relationName">The name of the relation.</param>
        /// <param name="linkedObjects">The objects against which to test the browsable's related objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="relationName"/> or <paramref name="linkedObjects"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="relationName"/> is an empty string or <paramref name="linkedObjects"/> is empty.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code.")]
        public LinkedObjectFilter(string relationName, params IBrowsable[] linkedObjects)
        {
            if (relationName == null)
            {
                throw new ArgumentNullException("relationName");
            }
            else if (relationName.Length == 0)
            {
                throw new ArgumentException("Need a valid relation name!", "relationName");
            }
            if (linkedObjects == null)
            {
                throw new ArgumentNullException("linkedObjects");
            }
            else if (linkedObjects.Length == 0)
            {
                // An empty set is rejected, because it could never match.
                throw new ArgumentException("Need some linked objects!", "linkedObjects");
            }
            // Every element must be non-null; a null element is reported against the whole array.
            foreach (IBrowsable browsable in linkedObjects)
            {
                if (browsable == null)
                {
                    throw new ArgumentNullException("linkedObjects");
                }
            }

            m_RelationName = relationName;
            m_LinkedObjects = linkedObjects;
        }
        #endregion
        #region overrides: GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>True if the browsable has one of the related objects using the supported relation, otherwise; false.</returns>
        [SuppressMessage("Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Checked via Argument non-null check")]
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            // A snapshot of the related objects is taken and disposed when the test ends.
            using (IBrowsableCollection collection = browsable.GetRelatedObjects(new string[] { m_RelationName }, null, null, null, BrowsableCollectionBehavior.Snapshot))
            {
                if (collection != null)
                {
                    // Any one of the given objects found among the related objects is a match.
                    foreach (IBrowsable link in m_LinkedObjects)
                    {
                        if (collection.Contains(link))
                        {
                            return true;
                        }
                    }
                }
            }

            // A null collection or no common object gives false.
            return false;
        }

        /// <summary>
        /// Gets a model of the filter.
        /// </summary>
        /// <param name="treeGenerator">Generator for the expression tree representation of the filter.</param>
        /// <returns>An expression tree representation of the filter.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Expressions.htm">Expressions and Filters</seealso>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            // The generator receives the same array instance held by this filter.
            return treeGenerator.LinkedObjectOperation(m_RelationName, m_LinkedObjects);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using verification pattern
        protected override IBrowsingFilter Clone()
        {
            LinkedObjectFilter clone =
            new LinkedObjectFilter(m_RelationName, m_LinkedObjects);
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
