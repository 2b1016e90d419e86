using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Provides extensions to the <see cref="IBrowsingFilter"/> interface for combining filters.
    /// </summary>
    [PublicUse]
    public static class IBrowsingFilterExtensions
    {
        /// <summary>
        /// Combines two input filters with an And-typed logic gate.
        /// </summary>
        /// <param name="filter">The input filter to evaluate in the left hand operand.</param>
        /// <param name="other">The input filter to evaluate in the right hand operand.</param>
        /// <returns><paramref name="other"/> if the filter is null, <paramref name="filter"/> if the other filter is null, or a new <see cref="AndFilter"/> if neither filter is null.</returns>
        /// <seealso cref="IBrowsingFilterExtensions"/>
        /// <seealso cref="AndFilter"/>
        public static IBrowsingFilter And(this IBrowsingFilter filter, IBrowsingFilter other)
        {
            // A null operand is treated as "no filter", so the other operand is returned
            // unwrapped. Two nulls give null.
            if (filter == null)
            {
                return other;
            }
            else if (other == null)
            {
                return filter;
            }
            else
            {
                // Both operands are stored as given in the new filter, not cloned.
                return new AndFilter(filter, other);
            }
        }
        
        /// <summary>
        /// Combines two input filters with an Or-typed logic gate.
        /// </summary>
        /// <param name="filter">The input filter to evaluate in the left hand operand.</param>
        /// <param name="other">The input filter to evaluate in the right hand operand.</param>
        /// <returns><paramref name="other"/> if the filter is null, <paramref name="filter"/> if the other filter is null, or a new <see cref="OrFilter"/> if neither filter is null.</returns>
        /// <seealso cref="IBrowsingFilterExtensions"/>
        /// <seealso cref="OrFilter"/>
        public static IBrowsingFilter Or(this IBrowsingFilter filter, IBrowsingFilter other)
        {
            // A null operand is returned as "no filter", as in And. Two nulls give null.
            if (filter == null)
            {
                return other;
            }
            else if (other == null)
            {
                return filter;
            }
            else
            {
                // Both operands are stored as given in the new filter, not cloned.
                return new OrFilter(filter, other);
            }
        }
    }
}
