namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using ComponentContracts;

    /// <summary>
    /// Implementation of an <see cref="IBrowsingExpression"/> with a value that can
    /// be assigned externally.
    /// </summary>
    /// <remarks>
    /// In idustrial networking functionality, this input expression is used, for example,
    /// to compare the attribute of a browsable with the local port to determine whether
    /// the browsable is the local interface itself.
    /// </remarks>
    [PublicUse]
    public abstract class BrowsingInputExpression : IBrowsingExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingInputExpression"/> class.
        /// </summary>
        /// <param name="value">
        /// The initial value.
        /// </param>
        internal BrowsingInputExpression(object value)
        {
            // A null value is never allowed, here or in the Value setter, so Evaluate never
            // returns null from this expression.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "Must provide an initial value for the expression.");
            }

            m_Value = value;
        }

        /// <summary>
        /// Returns the name of the expression.
        /// </summary>
        string IBrowsingExpression.Name
        {
            get { return GetName(); }
        }

        /// <summary>
        /// Returns the value of this input expression.
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <returns>The value of this input expression.</returns>
        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            // The browsable is ignored; every browsable gets the same current value.
            return m_Value;
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            return GetExpressionTree(generator);
        }

        /// <summary>
        /// Gets the name of this input expression.
        /// </summary>
        /// <returns>The name.</returns>
        protected abstract string GetName();

        /// <summary>
        /// Returns an object that represents the expression in a tree structure.
        /// This tree structure can be evaluated by an expression tree analyzer.
        /// </summary>
        /// <param name="generator">The component that creates the expression tree representation.</param>
        /// <returns>The expression in its tree representation.</returns>
        protected internal abstract object GetExpressionTree(IExpressionTreeGenerator generator);

        #region Properties

        /// <summary>
        /// Gets or sets the value of this expression.
        /// </summary>
        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // Null is rejected so that the non-null rule set in the constructor still holds
                // after assignment.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                m_Value = value;
            }
        }

        #endregion

        #region Private Members

        private object m_Value;

        #endregion
    }
}
