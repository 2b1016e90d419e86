using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	///		This class stores additional information to the event that
	///		is to be fired when the state of a possibly selected member
	///		changes.
	/// </summary>
	public class MemberSelectorChangedEventArgs : EventArgs
	{
		/// <summary>
		///		The flags that provide the change event's description.
		/// </summary>
		private MemberSelectorChangedFlags flags;

		/// <summary>
		///		Creates an instance of MemberSelectorChangedEventArgs
		///		which stores additional information about the change
		///		event to be send when the state of a possibly selected
		///		member changes.
		/// </summary>
		/// <param name="flags">
		///		The combination of MemberSelectorChangedFlags that describe
		///		what exactly has changed.
		/// </param>
		public MemberSelectorChangedEventArgs(MemberSelectorChangedFlags flags)
		{
			// Flags may combine several values, for example MemberName | MemberIndex when renaming
			// also moves a member.
			this.flags = flags;
		}

		/// <summary>
		///		Gets the combination of MemberSelectorChangedFlags that describes
		///		what exactly has changed.
		/// </summary>
		public MemberSelectorChangedFlags Flags
		{
			get
			{
				return this.flags;
			}
		}
	}
}
