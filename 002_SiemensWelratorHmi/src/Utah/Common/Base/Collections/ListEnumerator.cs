using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	/// <summary>
	/// Transforms a list into a generic IEnumerator{T}
	/// </summary>
	/// <typeparam name="T">Any type T.</typeparam>
	public class ListEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
	{
		#region IEnumerator<T> Members

		/// <summary>
		/// See IDisposable.
		/// </summary>
		public void Dispose()
		{
			// SuppressFinalize is called even though there is no finalizer; it has no effect here.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// See IDisposable.
		/// </summary>
		/// <param name="disposing">States whether dispose pattern is called explicitly.</param>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The input list is disposed only when ownership was passed in at construction; it
				// is released in either case.
				if (m_Dispose)
				{
					if (m_InputList is IDisposable)
					{
						(m_InputList as IDisposable).Dispose();
					}
				}
				// After disposal the list is null, so Current, MoveNext and Reset all throw
				// InvalidOperationException.
				m_InputList = null;
			}
		}
		
		#region IEnumerator Members

		/// <summary>
		/// Returns the current object.
		/// </summary>
		object IEnumerator.Current
		{
			get
			{
				if (m_InputList == null)
				{
					throw new InvalidOperationException("No input list attached.");
				}

				// Without a transformer the element is returned as is; for T this is a direct
				// cast, so a type mismatch throws InvalidCastException.
				if (m_Transformer == null)
					return m_InputList[m_Current];

				// The transformer runs on each read of Current, not once per element, so reading
				// Current twice calls it twice.
				return m_Transformer.Transform(m_InputList[m_Current]);
			}
		}
		#endregion


		#endregion

		#region IEnumerator<T> Members

		/// <summary>
		/// See IEnumerator{T}.
		/// </summary>

		public T Current
		{
			get { return (T)((IEnumerator)this).Current; }
		}

		#endregion

		#region IEnumerator Members
		/// <summary>
		/// See IEnumerator.
		/// </summary>
		/// 
		/// <returns>True if the enumerator was advanced to a valid element.</returns>
		public bool MoveNext()
		{
			if (m_InputList == null)
			{
				throw new InvalidOperationException("No input list attached.");
			}

			// The index stops at Count and does not keep growing, so extra MoveNext calls after
			// the end keep returning false. With 2 elements the index goes 0, 1, 2, and then stays
			// at 2.
			if (m_Current < m_InputList.Count)
				m_Current++;

			// The count is read again on every call, so changes to the list during enumeration are
			// picked up instead of detected.
			return (m_Current < m_InputList.Count);
		}

		/// <summary>
		/// See IEnumerator.
		/// </summary>
		public void Reset()
		{
			if (m_InputList == null)
			{
				throw new InvalidOperationException("No input list attached.");
			}

			// -1 puts the position before the first element, so the next MoveNext reaches index 0.
			m_Current = -1;
		}
		#endregion

		#region Construction methods

		/// <summary>
		/// Initializes a new ListEnumerator object.
		/// </summary>
		/// <param name="inputList">Input list.</param>
		/// <param name="dispose">True if IDisposable.Dispose shall be called for the input list object
		/// if the enumerator itself is disposed.</param>
		/// <param name="transformer">Transformer that is called whenever enumerator elements are retrieved.</param>
		public ListEnumerator(IList inputList, bool dispose, Transformer transformer)
		{
			// A null list is accepted here, but every later member then throws
			// InvalidOperationException.
			m_InputList = inputList;
            m_Dispose = dispose;
			m_Transformer = transformer;
			m_Current = -1;
		}

		#endregion

		#region Private Fields

		private IList m_InputList;                     // The input list to be enumerated
		private bool m_Dispose;
		private int m_Current;						// the current Index of the list
		private Transformer m_Transformer;		// The transformer to call for filtering etc.
		#endregion

	}
}
