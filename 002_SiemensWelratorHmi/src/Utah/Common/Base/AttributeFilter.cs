using System;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Represents an attribute filter.
    /// </summary>
    // _______________________________________________________________________
    public class AttributeFilter
        : BaseAttributeFilter
    {
        private object constValue;

        /// <summary>
        /// Constructs an instance of AttributeFilter.
        /// </summary>
        /// <param name="constValue">The const value to compare to.</param>
        /// <param name="operation">The arithmetic operation</param>
        /// <param name="attributeName">The attribute name</param>
        /// <param name="attributeSetType">The attribute set type.</param>
        public AttributeFilter(object constValue, ArithmeticOperation operation, string attributeName, Type attributeSetType)
            : base (operation, attributeName, attributeSetType)
        {
            // A null constant is rejected here, but SetConstValue below still accepts null.
            if (null == constValue)
                throw new ArgumentNullException("constValue");

            this.constValue = constValue;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones the item.
        /// </summary>
        /// <returns>The cloned element.</returns>
        // ___________________________________________________________________
        public override object Clone()
        {
            // We could also check, if the instance to copy from is the right type.
            return new AttributeFilter(constValue, TheOperation, AttributeName, AttributeSetType);
        }

        #endregion

        /// <summary>
        /// Gets the const value.
        /// </summary>
        /// <value>The const value.</value>
        public override object ConstValue
        {
            get { return constValue; }
        }

        /// <summary>
        /// Sets the const value.
        /// </summary>
        /// <param name="value">The const value.</param>
        public void SetConstValue(object value)
        {
            // The comparison is by reference, so a boxed value that is equal but separately
            // created still counts as a change and notifies the selector.
            if (value != constValue)
            {
                constValue = value;
                if (MemberSelector != null)
                {
                    // The member selector is told only about filter changes, and only when one is
                    // attached.
                    MemberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                }
            }
        }
        
        #region private
		// _______________________________________________________________________
		protected override Automation.ObjectFrame.Filter.ConstantExpression
		GetConstantExpression(IHmiObjects manager)
		{
			// The current constant is read on each call, so a value set by SetConstValue takes
			// effect the next time the expression is built.
			return GetConstantExpression(manager, constValue);
		}
		#endregion
    }
}
