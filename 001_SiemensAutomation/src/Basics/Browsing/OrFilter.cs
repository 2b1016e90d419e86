using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing filter that filters browsables that match another filter OR yet another filter
    /// </summary>
    [PublicUse]
    public sealed class OrFilter : GenericFilter
    {
        /// <summary>
        /// Left operand of the OrFilter, can be null if m_Operands is not null
        /// </summary>
        private IBrowsingFilter m_LeftOperand;
        /// <summary>
        /// Right operand of the OrFilter, can be null if m_Operands is not null
        /// </summary>
        private IBrowsingFilter m_RightOperand;
        /// <summary>
        /// Array of operands of the OrFilter, can be null
        /// </summary>
        private IBrowsingFilter[] m_Operands;

        /// <summary>
        /// Creates a new OrFilter
        /// </summary>
        /// <param name="leftOperand">The left operand</param>
        /// <param name="rightOperand">The right operand</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="leftOperand"/> is null or<br />
        /// <paramref name="rightOperand"/> is null</exception>
        public OrFilter(IBrowsingFilter leftOperand, IBrowsingFilter rightOperand)
        {
            // throw exceptions if arguments are not valid
            if (leftOperand == null)
            {
                throw new ArgumentNullException("leftOperand");
            }
            if (rightOperand == null)
            {
                throw new ArgumentNullException("rightOperand");
            }
            // Two-operand form. m_Operands stays null, and every member branches on that to choose
            // the form.
            this.m_LeftOperand = leftOperand;
            this.m_RightOperand = rightOperand;
        }

        /// <summary>
        /// Creates a new OrFilter
        /// </summary>
        /// <param name="operands">The operands</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="operands"/> is null or<br />
        /// <paramref name="operands"/> has to have more than 1 dimension or<br />
        /// <paramref name="operands"/> has less than 2 items</exception>
        public OrFilter(IBrowsingFilter[] operands)
        {
            // throw exceptions if arguments are not valid
            if (operands == null || operands.Rank > 1 || operands.Length < 2)
            {
                // A null array and an array with fewer than two entries are both reported as
                // ArgumentNullException.
                throw new ArgumentNullException("operands");
            }
            // The array is stored by reference. Later changes to it by the caller affect this
            // filter.
            this.m_Operands = operands;
        }

        /// <summary>
        /// Creates a new OrFilter
        /// </summary>
        /// <param name="operands">The operands</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="operands"/> is null or<br />
        /// <paramref name="operands"/> has less than 2 items</exception>
        public OrFilter(List<IBrowsingFilter> operands)
        {
            // throw exceptions if arguments are not valid
            if (operands == null || operands.Count < 2)
            {
                throw new ArgumentNullException("operands");
            }
            // Copied into a new array, so later changes to the list do not alter this filter.
            this.m_Operands = new IBrowsingFilter[operands.Count];
            operands.CopyTo(m_Operands);
        }

        /// <summary>
        /// Creates a new OrFilter
        /// </summary>
        /// <param name="operands">The operands</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="operands"/> is null or<br />
        /// <paramref name="operands"/> has less than 2 items</exception>
        public OrFilter(IEnumerable<IBrowsingFilter> operands)
            : this(operands.ToArray())
        {
            // delegates all to the array constructor
        }

        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>Returns true if the browsable matches at least one of the operands, otherwise false</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            bool returnValue = false;
            if (this.m_Operands == null)
            {
                // Short-circuit: the right operand is not evaluated when the left one matches.
                returnValue = this.m_LeftOperand.MatchesFilter(browsable) || this.m_RightOperand.MatchesFilter(browsable);
            }
            else
            {
                // Operands are tried in array order, and the loop stops at the first match. Later
                // operands are then not evaluated.
                for (int i = 0; (i < this.m_Operands.Length) && (!returnValue); ++i)
                {
                    returnValue |= this.m_Operands[i].MatchesFilter(browsable);
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Returns the expression tree presentation of the browsing filter.
        /// </summary>
        /// <param name="treeGenerator">The expression tree generator which is used for generating the expression tree</param>
        /// <returns>An expression tree node for this browsing filter</returns>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            if (this.m_Operands == null)
            {
                return treeGenerator.OrOperation(
                    this.m_LeftOperand.GetExpressionTree(treeGenerator),
                    this.m_RightOperand.GetExpressionTree(treeGenerator));                
            }
            else
            {
                // tilt the left side of the expression tree
                object returnValue = treeGenerator.OrOperation(
                    this.m_Operands[0].GetExpressionTree(treeGenerator),
                    this.m_Operands[1].GetExpressionTree(treeGenerator));
                // Example: operands A, B, C, D give Or(Or(Or(A, B), C), D). Starting at index 2
                // relies on the constructors guaranteeing at least two operands.
                for (int i = 2; (i < this.m_Operands.Length); ++i)
                {
	                returnValue = treeGenerator.OrOperation(
	                    returnValue,
	                    this.m_Operands[i].GetExpressionTree(treeGenerator));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            OrFilter clone;
            if (this.m_Operands == null)
            {
                clone = new OrFilter(
                    this.m_LeftOperand.Clone(),
                    this.m_RightOperand.Clone());
            }
            else
            {
                // The clone receives this filter's operand array as is. The two-operand branch
                // above, by contrast, clones each operand.
                clone = new OrFilter(this.m_Operands);
            }
            this.CloneGuid(clone);
            return clone;
        }
    }
}
