namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using System.Globalization;

    using ComponentContracts;

    /// <summary>
    /// Implementation of an expression operand that returns a value from one of two inner operands,
    /// depending on the value of a third operand.
    /// </summary>
    /// <remarks>
    /// Models a 'x?a:b' operator.
    /// </remarks>
    [PublicUse]
    public sealed class BrowsingChooseFunction : IBrowsingExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingChooseFunction"/> class.
        /// </summary>
        /// <param name="candidateExpression">
        /// The expression whose value will decide which value to choose.
        /// </param>
        /// <param name="firstExpression">
        /// The expression to be evaluated if <paramref name="candidateExpression"/> returns true.
        /// </param>
        /// <param name="secondExpression">
        /// The expression to be evealuated if <paramref name="candidateExpression"/> returns false.
        /// </param>
        public BrowsingChooseFunction(
            IBrowsingExpression candidateExpression,
            IBrowsingExpression firstExpression,
            IBrowsingExpression secondExpression)
        {
            if (candidateExpression == null)
            {
                throw new ArgumentNullException(nameof(candidateExpression));
            }

            if (firstExpression == null)
            {
                throw new ArgumentNullException(nameof(firstExpression));
            }

            if (secondExpression == null)
            {
                throw new ArgumentNullException(nameof(secondExpression));
            }

            m_CandidateExpression = candidateExpression;
            m_FirstExpression = firstExpression;
            m_SecondExpression = secondExpression;
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return @"BrowsingChooseFunction";
        }

        #region IBrowsingExpression Members

        string IBrowsingExpression.Name
        {
            get { return "Choose"; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            var condition = m_CandidateExpression.Evaluate(browsable);

            // The condition must evaluate to a boxed bool; a null or non-bool result throws
            // instead of being treated as false.
            if (!(condition is bool))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Expression '{0}' in 'Choose' function did not return a boolean value.", m_CandidateExpression.Name));
            }

            // Only the chosen branch is evaluated, so the other branch's side effects or
            // exceptions never occur.
            return (bool)condition ? m_FirstExpression.Evaluate(browsable) : m_SecondExpression.Evaluate(browsable);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            // Unlike Evaluate, the tree generation includes both branches, because the choice is
            // made by whoever consumes the tree.
            var candidateTree = m_CandidateExpression.GetExpressionTree(generator);
            var firstExpressionTree = m_FirstExpression.GetExpressionTree(generator);
            var secondExpressionTree = m_SecondExpression.GetExpressionTree(generator);

            return generator.ChooseFunctionOperation(candidateTree, firstExpressionTree, secondExpressionTree);
        }

        #endregion

        #region Private Members

        private readonly IBrowsingExpression m_CandidateExpression;

        private readonly IBrowsingExpression m_FirstExpression;

        private readonly IBrowsingExpression m_SecondExpression;

        #endregion
    }
}
