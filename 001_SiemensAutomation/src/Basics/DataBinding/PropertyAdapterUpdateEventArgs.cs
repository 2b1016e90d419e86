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
	    public PropertyChangedReason PropertyChangedReason { get; private set; }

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
		    // The private setter fixes the reason once the object is built. Flags combine, so
		    // PromptTextChanged | UnitTextChanged gives 0x18; test bits, not equality.
		    PropertyChangedReason = propertyChangedReason;
	    }
    }
}
