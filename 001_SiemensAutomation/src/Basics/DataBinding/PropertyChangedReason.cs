namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Indicates what has changed in a property	
	/// </summary>
	[Flags]
	[PublicUse]
	public enum PropertyChangedReason
	{
		/// <summary>
		/// The property's error state has changed.
		/// </summary>
		ErrorStateChange       = 0x0001,

		/// <summary>
		/// The property's visualization has changed.
		/// </summary>
		VisualizationChanged   = 0x0002,

		/// <summary>
		/// The collection used as DataSource has changed.
		/// </summary>
		CollectionDataChanged  = 0x0004,

		/// <summary>
		/// All available reasons.
		/// </summary>
		All = 0xffff,
		
		/// <summary>
		/// Used as value to ensure all flags are updated.
		/// </summary>
		UnKnown = 0x10000000,

        /// <summary>
        /// Used as value to restate promptText
        /// </summary>
        PromptTextChanged = 0x00000008,

        /// <summary>
        /// Used as value to restate unitText
        /// </summary>
        UnitTextChanged = 0x00000010,

        /// <summary>
        /// To be used by instances of classes implementing the INumericInputServices to indicate changes in the numericInput behavior
        /// </summary>
        NumericInputChanged = 0x00000002 | 0x00000010,

        /// <summary>
        /// The value (content) of the property changed.
        /// </summary>
        ContentChanged = 0x00000020,

        /// <summary>
        /// A change whose meaning the raising adapter defines.
        /// </summary>
        UserDefined = 0x00000040,

        /// <summary>
        /// The property's read-only or enabled state has changed.
        /// </summary>
        ReadOnly = 0x00000080,
		
	}
}
