/*
 * Maps the member names of an enum type to their positions in the array that Enum.GetNames
 * returns, so a name string can be turned back into an index.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.Collections;
	
	public class NameToIndex
	{
		private string[] names;
		
		public NameToIndex(Type enumType)
		{
			this.names = Enum.GetNames(enumType);
		}
		
		public int ToIndex(string name)
		{
			// Matching is exact and case-sensitive ("red" does not find "Red"), and -1 comes back
			// for an unknown name.
			return Array.IndexOf(names, name);
		}
		
		public IList Names
		{
			get
			{
				return names;
			}
		}
		
		private int BinarySearch(string[] names, string name)
		{
			int itemCount = 0;
			int startIndex = 0;
			int endIndex = names.Length-1;
			while ( startIndex <= endIndex )
			{
				itemCount++;
				int midIndex = ( startIndex + endIndex ) >> 1;
				int compareResult = string.CompareOrdinal(this.names[midIndex], name);
				if ( compareResult == 0 )
				{
					return midIndex;
				}
				else if ( compareResult < 0 )
				{
					startIndex = midIndex + 1;
				}
				else // compareResult > 0
				{
					endIndex = midIndex - 1;
				}
			}
			return ~startIndex;
		}
	}
}
