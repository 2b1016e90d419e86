namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using System.Globalization;
    using ComponentContracts;

    /// <summary>
    /// Implementation of an <see cref="IBrowsingExpression"/> with a fixed value.
    /// This constant expression is used, for example, as right-side operand of comparison operators.
    /// </summary>
    [PublicUse]
    public sealed class BrowsingConstant : BrowsingInputExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingConstant"/> class.
        /// </summary>
        /// <param name="value">The constant value.</param>
        public BrowsingConstant(object value) : base(value)
        {
        }

        /// <summary>
        /// Gets the name of this constant expression.
        /// </summary>
        /// <returns>The constant's name.</returns>
        protected override string GetName()
        {
            return "(Constant)";
        }

        /// <summary>
        /// Returns an object that represents the expression in a tree structure.
        /// This tree structure can be evaluated by an expression tree analyzer.
        /// </summary>
        /// <param name="generator">The component that creates the expression tree representation.</param>
        /// <returns>The expression in its tree representation.</returns>
        protected internal override object GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            // The tree carries the value held at the time the tree is generated; a later change to
            // Value does not update a tree built earlier.
            return generator.ConstantOperation(Value);
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>
        /// Meaningful string for diagnositic and debugging purposes.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture keeps the diagnostic text the same whatever the current culture
            // is.
            return string.Format(CultureInfo.InvariantCulture, @"BrowsingConstant(Value={0})", Value);
        }
    }
}
