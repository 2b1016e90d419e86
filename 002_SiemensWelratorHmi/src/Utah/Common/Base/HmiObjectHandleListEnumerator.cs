/*
 * Walks an IHmiObjectHandleList by index, advancing one position for each MoveNext call.
 */
using System;
using System.Collections;



namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Enumerates the entries of an <see cref="IHmiObjectHandleList"/>.
	/// </summary>
	internal class HmiObjectHandleListEnumerator : IEnumerator
	{
		IHmiObjectHandleList			list;
		/// <summary>
		/// Starts at -1, so the first MoveNext moves to index 0; Reset restores this.
		/// </summary>
		int					enumerationCount = -1;

		public HmiObjectHandleListEnumerator(IHmiObjectHandleList list)
		{
			this.list = list;
		}

		#region IEnumerator Members

		public void Reset()
		{
			enumerationCount = -1;
		}

		public bool MoveNext()
		{
			enumerationCount++;
			// Count is read on every call, so an empty list returns false on the first call.
			if(enumerationCount >= list.Count)
				return false;
			return true;
		}

		public object Current
		{
			get
			{
				// Before the first MoveNext the position is -1, so this returns null instead of
				// reading the list.
				if (list.Count > 0 && enumerationCount <= list.Count && enumerationCount >= 0)
					return list[enumerationCount];
				else
					return null;
			}
		}
		#endregion
	}
}
