namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using System.Globalization;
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
    public sealed class BrowsingParameter : BrowsingInputExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingParameter"/> class.
        /// </summary>
        public BrowsingParameter(string name, object initialValue)
            : base(initialValue)
        {
            // The base constructor has already rejected a null initial value before the name is
            // checked.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            m_Name = name;
        }

        /// <summary>
        /// Returns the name of the parameter expression.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets the name of the parameter expression.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetName()
        {
            return m_Name;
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

            // The tree carries both the name and the current value, so a consumer can bind the
            // parameter by name.
            return generator.ParameterOperation(Name, Value);
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>
        /// Meaningful string for diagnositic and debugging purposes.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, @"BrowsingParameter(Name={0},Value={1})", Name, Value);
        }

        private string m_Name;
    }
}
