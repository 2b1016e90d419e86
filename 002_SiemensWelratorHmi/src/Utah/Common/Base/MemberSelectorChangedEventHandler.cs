using System;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>Types of notifications, <see cref="MemberSelectorChangedEventHandler" />
	/// for the decription.</summary>
	[Flags]
	public enum MemberSelectorChangedFlags
	{
		/// <summary>Nothing changed.</summary>
		None = 0x00,

		/// <summary>The HmiObjectSource got a new Filter.</summary>
		Filter = 0x01,

		/// <summary>The HmiObjectSource got a new Sorter.</summary>
		Sorter = 0x02,

		/// <summary>The HmiObjectSource got a new Filter and Sorter.</summary>
		Both = Filter | Sorter
	}


	/// <summary>
	/// The MemberSelector of the HmiObjectSource notifies his owner when something changed. The MemoberSelector changed
	/// is triggered by an external component (from outside of Utah2000).
	/// <seealso cref="HmiObjectSource" />
	/// <seealso cref="IHmiObjectMemberSelector" />
	/// <seealso cref="ModifyManager" />
	/// </summary>
	public delegate void MemberSelectorChangedEventHandler(object sender, MemberSelectorChangedEventArgs e);
}
