using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A bitfield filter matching a browsable's attribute with an unsigned integer type (16, 32, or 64bit) against a bitmask.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The filter checks whether the bits specified in the bitmask are set in the attribute of the browsable.
    /// Only unsigned integer types are allowed for the attribute or the bitmask. If a signed integer type is supplied, it is internally converted to an unsigned integer type of the same size.
    /// </para>
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Documented and reviewed")]
    [PublicUse]
    public sealed class BitmaskMatchFilter : GenericFilter
    {
        #region fields
        /// <summary>
        /// Points at the attribute whose integer value is tested. It is evaluated against each
        /// browsable in MatchesFilter.
        /// </summary>
        private BrowsingAttributeReference m_ReferenceExpression;
        /// <summary>
        /// Always holds a value boxed as Int64. MatchesFilter unboxes it as Int64, so every
        /// constructor has to guarantee that type.
        /// </summary>
        private BrowsingInputExpression m_BitmaskExpression;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the BitmaskMatchFilter class.
        /// </summary>
        /// <param name="attributeName">The name of an unsigned integer type attribute to test.</param>
        /// <param name="bitmaskString">An unsigned integer type value as a string representing the bitmask to test for. Accepted input are strings of the form "0xhhhhhhhh" or "nnnn...".</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="bitmaskString"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="bitmaskString"/> is not convertible to an unsigned integer type equal or smaller then 64bit.</exception>
        public BitmaskMatchFilter(string attributeName, string bitmaskString)
        {
            // An empty name is reported as ArgumentNullException, the same as null.
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            if (bitmaskString == null)
            {
                throw new ArgumentNullException("bitmaskString");
            }

            // The reference is created before parsing, but a parse failure throws, so no
            // half-built filter escapes.
            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            try
            {
                ulong value;
                // The prefix test ignores case, so "0X1F" is read as hex too. Convert.ToUInt64
                // with base 16 accepts the leading "0x" itself. For example, "0xFF" gives 255.
                if (bitmaskString.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    value = Convert.ToUInt64(bitmaskString, 16);
                else
                    value = UInt64.Parse(bitmaskString);

                // The bits are reinterpreted, not the value range checked. For example,
                // 0xFFFFFFFFFFFFFFFF is stored as -1L, and MatchesFilter casts it back to the same
                // bit pattern.
                long longValue = unchecked((long)value);
                m_BitmaskExpression = new BrowsingConstant(longValue);
            }
            catch (FormatException e)
            {
                // Both parse failures are reported the same way, with the original exception kept
                // as the inner exception.
                throw new ArgumentException("Cannot convert to an unsigned 64bit integer value.", "bitmaskString", e);
            }
            catch (OverflowException e)
            {
                throw new ArgumentException("Cannot convert to an unsigned 64bit integer value.", "bitmaskString", e);
            }
        }

        /// <summary>
        /// Initializes a new instance of the BitmaskMatchFilter class with the literal 64bit value (eg, the pre-computed or browsable attribute value).
        /// </summary>
        /// <param name="attributeName">The name of an unsigned integer type attribute to test.</param>
        /// <param name="bitmask">An unsigned integer type (64bit) value representing the bitmask to test for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string.</exception>
        public BitmaskMatchFilter(string attributeName, long bitmask)
        {
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            // A negative long is accepted as is. Its bits are read as unsigned when matching, so
            // -1L means all 64 bits.
            m_BitmaskExpression = new BrowsingConstant(bitmask);
        }

        /// <summary>
        /// Initializes a new instance of the BitmaskMatchFilter class with a simpler interface for referencing attributes.
        /// </summary>
        /// <param name="attributeName">The name of an unsigned integer type attribute to test.</param>
        /// <param name="bitMaskExpression">An unsigned integer type value representing the bitmask to test for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="bitMaskExpression"/> is null.</exception>
        /// <exception cref="ArgumentException">The value of <paramref name="bitMaskExpression"/> is not an Int64.</exception>
        public BitmaskMatchFilter(string attributeName, BrowsingInputExpression bitMaskExpression)
        {
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            if (bitMaskExpression == null)
            {
                throw new ArgumentNullException("bitMaskExpression");
            }
            // The value must already be a boxed long. An int-valued expression is rejected here,
            // because the unboxing in MatchesFilter requires the exact type.
            if (!(bitMaskExpression.Value is long))
            {
                throw new ArgumentException("Expression value must be an Int64.", "bitMaskExpression");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            m_BitmaskExpression = bitMaskExpression;
        }

        /// <summary>
        /// Initializes a new instance of the BitmaskMatchFilter class.
        /// </summary>
        /// <param name="referenceExpression">An unsigned integer type attribute to test.</param>
        /// <param name="bitMaskExpression">An unsigned integer type value representing the bitmask to test for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="referenceExpression"/> or <paramref name="bitMaskExpression"/> is null.</exception>
        /// <exception cref="ArgumentException">Expression value must be an Int64.</exception>
        public BitmaskMatchFilter(BrowsingAttributeReference referenceExpression, BrowsingInputExpression bitMaskExpression)
        {
            if (referenceExpression == null)
            {
                throw new ArgumentNullException("referenceExpression");
            }
            if (bitMaskExpression == null)
            {
                throw new ArgumentNullException("bitMaskExpression");
            }
            if (!(bitMaskExpression.Value is long))
            {
                throw new ArgumentException("Expression value must be an Int64.", "bitMaskExpression");
            }

            m_ReferenceExpression = referenceExpression;
            m_BitmaskExpression = bitMaskExpression;
        }
        #endregion
        #region overrides: GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>False if the attribute name is not defined on <paramref name="browsable"/> or true if the browsable has an attribute with the name and it contains the bitmask.</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            // A null browsable throws instead of returning false.
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool matches = false;

            // A missing attribute evaluates to null, and the filter then answers false without
            // checking the type.
            object untestedValue = ((IBrowsingExpression)m_ReferenceExpression).Evaluate(browsable);
            if (untestedValue != null)
            {
                ulong uintValue;
                // Each signed value is reinterpreted as the unsigned type of the same width, then
                // widened. For example, Int16 -1 becomes 0xFFFF, not 0xFFFFFFFFFFFFFFFF. So a mask
                // with bits above bit 15 never matches a 16-bit attribute. Any other attribute
                // type throws InvalidOperationException.
                Type valueType = untestedValue.GetType();
                if (valueType == typeof(Int16))
                    uintValue = unchecked((UInt16)(Int16)untestedValue);
                else if (valueType == typeof(UInt16))
                    uintValue = (UInt16)untestedValue;
                else if (valueType == typeof(Int32))
                    uintValue = unchecked((UInt32)(Int32)untestedValue);
                else if (valueType == typeof(UInt32))
                    uintValue = (UInt32)untestedValue;
                else if (valueType == typeof(Int64))
                    uintValue = unchecked((UInt64)(Int64)untestedValue);
                else if (valueType == typeof(UInt64))
                    uintValue = (UInt64)untestedValue;
                else
                    throw new InvalidOperationException("BitmaskMatchFilter valid for attributes of type Int16, UInt16, Int32, UInt32, Int64, UInt64 only.");

                ulong bitmaskValue = unchecked((ulong)(Int64)m_BitmaskExpression.Value);
                // Every mask bit must be set in the value; extra bits in the value do not matter.
                // With value 0x0F, mask 0x05 matches and mask 0x10 does not. A zero mask matches
                // any non-null integer attribute.
                matches = ((uintValue & bitmaskValue) == bitmaskValue);
            }

            return matches;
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

            // The tree carries only the attribute name, not the reference expression's own tree.
            return treeGenerator.BitmaskMatchOperation(((IBrowsingExpression)m_ReferenceExpression).Name, m_BitmaskExpression.GetExpressionTree(treeGenerator));
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code."), //using verification pattern
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Slightly complex by re-using code patterns.")]
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the same reference and mask expression instances. CloneGuid then
            // gives it the same FilterId.
            BitmaskMatchFilter clone =
            new BitmaskMatchFilter(m_ReferenceExpression, m_BitmaskExpression);
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
