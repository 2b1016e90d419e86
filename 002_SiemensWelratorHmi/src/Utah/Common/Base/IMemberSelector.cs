using System;
using Siemens.Automation.UI.Controls.Interfaces;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	///		This enumeration describes which portion of the currently
	///		selected member has changed.
	/// </summary>
	[Flags]
	public enum MemberSelectorChangedFlags
	{
		/// <summary>
		///		This value indicates that none of the following
		///		values has changed.
		/// </summary>
		None = 0, // 0000 0000
		/// <summary>
		///		This value indicates that the current member of
		///		the member selector has changed its name.
		/// </summary>
		MemberName = 0x1, // 0000 0001
		/// <summary>
		///		This value indicates that the current member of
		///		the member selector has changed its value.
		///		Setting an object (or its property) would cause
		///		the selected member to change its value.
		/// </summary>
		MemberValue = 0x2, // 0000 0010
		/// <summary>
		///		This value indicates that the current member of
		///		the member selector has changed its ToString() value.
		/// </summary>
		MemberStringValue = 0x4, // 0000 0100
		/// <summary>
		///		This value indicates that the current member of
		///		the member selector has changed its index number.
		/// </summary>
		MemberIndex = 0x8, // 0000 1000
		/// <summary>
		///		This value indicates that the current member of
		///		the member selector has changed its comment text.
		/// </summary>
		MemberComment = 0x10, // 0001 0000
	}

	/// <summary>
	/// Sort criteria shared among all Utah member selector controls like ArraySelector or VARSTRUCT_Selector
	/// </summary>
	public struct MemberSelectorSortCriteria
	{
		/// <summary>
		/// Both members may be left unset, so a selector using these criteria has to handle a null
		/// sorter string and a null comparer.
		/// </summary>
		public String SorterString {get; set;}
		public ICoreObjectComparer CustomComparer {get; set;}
	}

}
