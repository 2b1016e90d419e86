/*
 * Maps a candidate value to its zero-based position in an ordered list of rank values, which makes
 * it usable as a sort key. On each evaluation, the candidate expression and every rank value
 * expression are evaluated against the same browsable. The candidate is then compared with the
 * rank values in order using BrowsingComparer.CurrentCulture. For example, with rank values "A",
 * "B", "C", a candidate "B" yields 1 and a candidate "X" yields int.MaxValue. The expression tree
 * mirrors this: a candidate subtree plus one subtree per rank value, in the same order.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Represents a ranking algorithm that assigns a rank value to a given candidate index
    /// depending from the candidate´s index within a list of candidates.
    /// </summary>
    [PublicUse]
    public sealed class BrowsingRankFunction : IBrowsingExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingRankFunction"/> class.
        /// </summary>
        public BrowsingRankFunction(
            IBrowsingExpression candidateExpression,
            params BrowsingInputExpression[] rankValueExpressions)
        {
            if (candidateExpression == null)
            {
                throw new ArgumentNullException(nameof(candidateExpression));
            }
            // A call that passes no rank values gets an empty params array and is rejected here,
            // the same as null.
            if (rankValueExpressions == null || rankValueExpressions.Length == 0)
            {
                throw new ArgumentNullException(nameof(rankValueExpressions), "Must provide at least on expression for the rank values.");
            }

            m_CandidateExpression = candidateExpression;
            // The array is copied, so later changes to the caller's array do not alter the
            // ranking. The elements are stored as IBrowsingExpression because
            // BrowsingInputExpression implements Evaluate and GetExpressionTree only explicitly.
            m_RankValueExpressions = new List<IBrowsingExpression>(rankValueExpressions);
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return "BrowsingRankFunction";
        }

        string IBrowsingExpression.Name
        {
            get { return "Rank"; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            var candidateValue = m_CandidateExpression.Evaluate(browsable);
            // Rank values are evaluated on every call, so a Value reassigned on a
            // BrowsingInputExpression takes effect at the next evaluation.
            var rankValues = new object[m_RankValueExpressions.Count];
            for (var i = 0; i < m_RankValueExpressions.Count; i++)
            {
                rankValues[i] = m_RankValueExpressions[i].Evaluate(browsable);
            }

            return GetRank(candidateValue, rankValues);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            var candidateTree = m_CandidateExpression.GetExpressionTree(generator);
            var rankValues = new object[m_RankValueExpressions.Count];
            for (var i = 0; i < m_RankValueExpressions.Count; i++)
            {
                rankValues[i] = m_RankValueExpressions[i].GetExpressionTree(generator);
            }

            return generator.RankValueFunctionOperation(candidateTree, rankValues);
        }

        static int GetRank(object value, IList<object> rankValues)
        {
            var index = GetIndex(value, rankValues);
            if (index >= 0)
            {
                return index;
            }
            // A candidate that matches no rank value gets the largest possible int. It therefore
            // orders after every matched index.
            return int.MaxValue;
        }

        static int GetIndex(object value, IList<object> rankValues)
        {
            var comparer = BrowsingComparer.CurrentCulture;
            // The scan stops at the first equal entry, so a duplicated rank value always yields
            // its earlier index.
            for (var i = 0; i < rankValues.Count; i++)
            {
                if (comparer.AreEqual(value, rankValues[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private readonly IBrowsingExpression m_CandidateExpression;

        private readonly IList<IBrowsingExpression> m_RankValueExpressions;
    }
}
