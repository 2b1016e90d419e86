namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Specifies the type of error.
	/// </summary>
	[PublicUse]
	public enum ErrorState
	{
		/// <summary>
		/// No error.
		/// </summary>
		Normal = 0x00,

		/// <summary>
		/// No problem.
		/// </summary>
		Information = 0x01,	

		/// <summary>
		/// A warning.
		/// </summary>
		Warning = 0x02,

		/// <summary>
		/// An error.
		/// </summary>
		Error = 0x03,

		/// <summary>
		/// Mandatory input required.
		/// </summary>
		Mandatory = 0x04,

		/// <summary>
		/// Displaying process is offline.
		/// </summary>
		[Obsolete("Will be Removed in V14, Use IPromptTextServiceProvider for setting Prompt State")]
		Prompt = 0x05,

		/// <summary>
		/// [Obsolete("Will be removed in V14", false)]
		/// <br/>Dislaying process is online.
		/// </summary>
		[Obsolete("Will be Removed in V14, Use IOnlineServiceProvider for setting Online State")]
		Online = 0x06,

		/// <summary>
		/// [Obsolete("Will be removed in V14", false)]
		/// <br/>Displaying process is online, but readonly.
		/// </summary>
		[Obsolete("Will be Removed in V14, Use IOnlineServiceProvider and Adapter's ReadOnly for setting OnlineReadOnly State")]
		OnlineReadonly = 0x07,

		/// <summary>
		/// [Obsolete("Will be removed in V14", false)]
		/// <br/>Displaying process is online, but readonly.
		/// </summary>
		[Obsolete("Will be Removed in V14, Use IReplacementTextServiceProvider for setting Online State")]
		Replacement = 0x08
	}
}
