using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{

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
