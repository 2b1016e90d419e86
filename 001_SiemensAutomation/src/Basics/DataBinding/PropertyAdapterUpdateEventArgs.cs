namespace Siemens.Automation.Basics.DataBinding
{
	using System;

	/// <summary>
	/// Provides additional information for the PropertyAdapterUpdateEventHandler.
	/// </summary>
    public class PropertyAdapterUpdateEventArgs : EventArgs
    {
    	/// <summary>
	    /// Gets a value indicating the reason of the change.
	    /// </summary>
	    public PropertyChangedReason PropertyChangedReason { get; set; }

	    /// <summary>
	    /// Gets or sets the error state of the property after the change; null if it has none.
	    /// </summary>
	    public IErrorInfo ErrorInfo { get; set; }

	    /// <summary>
	    /// Gets or sets a value indicating whether the controls showing the property update their state.
	    /// </summary>
	    public bool UpdateControlState { get; set; }

	    /// <summary>
        /// Initializes a new instance for a change whose reason is not known.
		/// </summary>
        public PropertyAdapterUpdateEventArgs()
            : this(PropertyChangedReason.UnKnown)
	    {
	    }

	    /// <summary>
        /// Initializes a new instance of the <see cref="T:PropertyAdapterUpdateEventArgs"></see> class.
		/// </summary>
        public PropertyAdapterUpdateEventArgs( PropertyChangedReason propertyChangedReason ) 
	    {
		    // Flags combine, so PromptTextChanged | UnitTextChanged gives 0x18; test bits, not equality.
		    PropertyChangedReason = propertyChangedReason;
	    }

	    /// <summary>
        /// Initializes a new instance for a change, saying whether controls update their state (the error state flag is not kept).
		/// </summary>
        public PropertyAdapterUpdateEventArgs(PropertyChangedReason propertyChangedReason, bool updateControlState, bool errorStateChanged)
            : this(propertyChangedReason)
	    {
		    UpdateControlState = updateControlState;
	    }
    }
}
