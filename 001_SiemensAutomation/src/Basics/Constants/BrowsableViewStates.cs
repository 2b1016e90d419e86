using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Constants
{
	/// <summary>
	/// Defines a bit field, wherein each flag describes support of flags used for customized rendering. 
	/// </summary>
	[System.Flags, PublicUse]
	public enum BrowsableViewStates
	{
		/// <summary>
		/// Not set
		/// </summary>
		None			= 0x0000,

		/// <summary>
		/// Background color used for render BrowsableViewState information
		/// </summary>
		ShadeBackColor	= 0x0001,

        /// <summary>
        /// Font color used for render BrowsableViewState information
        /// </summary>
		ShadeFontColor	= 0x0002,

        /// <summary>
        /// Bold format used for render BrowsableViewState information
        /// </summary>
		BoldFont		= 0x0010,

        /// <summary>
        /// Italic format used for render BrowsableViewState information
        /// </summary>
		ItalicFont		= 0x0020,

        /// <summary>
        /// Strikeout format used for render BrowsableViewState information
        /// </summary>
		StrikeoutFont	= 0x0040,

        /// <summary>
        /// Underline format used for render BrowsableViewState information
        /// </summary>
		UnderlineFont	= 0x0080
	}
}
