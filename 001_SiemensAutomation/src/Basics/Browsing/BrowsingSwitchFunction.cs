namespace Siemens.Automation.Basics.Browsing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ComponentContracts;

    /// <summary>
    /// Implementation of an expression operand that implements a C#-link switch...case statement.
    /// </summary>
    /// <remarks>
    /// The switch function operator is used, for example, to determine the rank of a certain
    /// network port.
    /// </remarks>
    [PublicUse]
    public sealed class BrowsingSwitchFunction : IBrowsingExpression
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="candidateExpression">
        /// Value to compare for.
        /// </param>
        /// <param name="defaultValueExpression">
        /// Default value to return if no match.
        /// </param>
        /// <param name="pairExpressions">
        /// The comparision expressions and return value expressions.
        /// The value in element (2i) is the candidate value to find.
        /// The value in element (2i+1) is the corresponding outcome value if the candidate is found.
        /// </param>
        public BrowsingSwitchFunction(
            IBrowsingExpression candidateExpression,
            IBrowsingExpression defaultValueExpression,
            IList<IBrowsingExpression> pairExpressions)
        {
            if (candidateExpression == null)
            {
                throw new ArgumentNullException(nameof(candidateExpression));
            }

            if (defaultValueExpression == null)
            {
                throw new ArgumentNullException(nameof(defaultValueExpression));
            }

            if (pairExpressions == null)
            {
                throw new ArgumentNullException(nameof(pairExpressions));
            }

            if (pairExpressions.Count == 0)
            {
                throw new ArgumentException("Must provide at least one expression pair.");
            }

            // Entries come in case/result pairs: element 2i is the case value and element 2i+1 is
            // its result, so the count must be even.
            if ((pairExpressions.Count % 2) != 0)
            {
                throw new ArgumentException("Must provide an even number of expression pairs.");
            }

            // Null entries are rejected here so that Evaluate never calls through a null.
            if (pairExpressions.Any(pair => pair == null))
            {
                throw new ArgumentNullException(nameof(pairExpressions));
            }

            m_CandidateExpression = candidateExpression;
            m_DefaultValueExpression = defaultValueExpression;
            // The list is copied, so later changes to the caller's list do not affect this
            // function.
            m_PairExpressions = new List<IBrowsingExpression>(pairExpressions);
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return "BrowsingSwitchFunction";
        }

        #region IBrowsingExpression Membe

        string IBrowsingExpression.Name
        {
            get { return "Switch"; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            var value = m_CandidateExpression.Evaluate(browsable);
            // Cases are tested in order and the first equal one wins. For the pairs 1,"a",1,"b"
            // and candidate 1 the result is "a". Case values after the match are not evaluated.
            for (int i = 0; i < m_PairExpressions.Count; i += 2)
            {
                var caseValue = m_PairExpressions[i].Evaluate(browsable);
                if (BrowsingComparer.CurrentCulture.AreEqual(caseValue, value))
                {
                    return m_PairExpressions[i + 1].Evaluate(browsable);
                }
            }

            // The default is evaluated only when no case matches.
            return m_DefaultValueExpression.Evaluate(browsable);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            var candidateTree = m_CandidateExpression.GetExpressionTree(generator);
            var defaultValueTree = m_DefaultValueExpression.GetExpressionTree(generator);
            var pairTree = new object[m_PairExpressions.Count];
            for (var i = 0; i < m_PairExpressions.Count; i++)
            {
                pairTree[i] = m_PairExpressions[i].GetExpressionTree(generator);
            }

            return generator.SwitchFunctionOperation(candidateTree, defaultValueTree, pairTree);
        }

        #endregion

        #region Private Members

        private readonly IBrowsingExpression m_CandidateExpression;

        private readonly IBrowsingExpression m_DefaultValueExpression;

        private readonly List<IBrowsingExpression> m_PairExpressions;

        #endregion
    }
}
