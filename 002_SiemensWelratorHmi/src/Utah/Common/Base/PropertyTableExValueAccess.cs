/*
 * Provides the same handle get and set operations as field-based access, but on a named entry of
 * an IPropertyTableEx object. A null object raises ArgumentNullException rather than being
 * ignored. An object that does not implement IPropertyTableEx reads as an empty handle or empty
 * array, and writes to it are skipped. On writes, only NotSupportedException from the table is
 * caught and logged; other exceptions propagate.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class PropertyTableExValueAccess : BaseValueAccess
	{
		/// <summary>
		/// Key of the table entry; it is fixed at construction and used for every read and write.
		/// </summary>
		private string name;

		public PropertyTableExValueAccess(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// See <see cref="IValueAccess.GetValue"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override HmiObjectHandle GetValue(IHmiObject o)
		{
			HmiObjectHandle handle = HmiObjectHandle.Empty;
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}

			// Contains is checked before the indexer, so a missing key yields Empty without the
			// indexer being called.
			if (o is IPropertyTableEx && ((IPropertyTableEx)o).Contains(name))
			{
				object value = ((IPropertyTableEx)o)[name];
				if (value != null && value is HmiObjectHandle)
				{
					handle = (HmiObjectHandle)value;
				}
			}
			return handle;
		}

		/// <summary>
		/// See <see cref="IValueAccess.GetValues"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override HmiObjectHandle[] GetValues(IHmiObject o)
		{
			// An empty array rather than null is returned for a missing key, a null value or an
			// unrecognized value type.
			HmiObjectHandle[] theHandles = new HmiObjectHandle[0];
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}

			if (o is IPropertyTableEx && ((IPropertyTableEx)o).Contains(name))
			{
				object value = ((IPropertyTableEx)o)[name];
				if (value != null)
				{
					if (value is HmiObjectHandle[])
					{
						// The stored array is returned as the same instance, not a copy.
						theHandles = (HmiObjectHandle[])value;
					}
					else if (value is IHmiObjectHandleList)
					{
						theHandles = ((IHmiObjectHandleList)value).ToArray();
					}
				}
			}
			return theHandles;
		}

		/// <summary>
		/// See <see cref="IValueAccess.SetValue"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="handle"></param>
		/// <param name="backRefHandling">The <see cref="BackRefHandling"/>.</param>
		public override void SetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling)
		{
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}

			try
			{
				// The handle is written under the key even if no entry exists yet, provided the
				// table accepts it.
				if (o is IPropertyTableEx)
				{
					((IPropertyTableEx)o)[name] = handle;
				}
			}
			catch (System.NotSupportedException e) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "SetValue"); }
		}

		/// <summary>
		/// See <see cref="IValueAccess.SetValues"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="handles"></param>
		/// <param name="backRefHandling">The <see cref="BackRefHandling"/>.</param>
		public override void SetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
		{
			if (o == null)
			{
				throw new System.ArgumentNullException("o");
			}

			try
			{
				if (o is IPropertyTableEx)
				{
					// The current entry decides the storage shape: an entry that already holds a
					// handle list is replaced by a new list, while anything else (a missing entry,
					// null or an array) is replaced by the raw array.
					object value = ((IPropertyTable)o)[name];
					if (value is IHmiObjectHandleList)
					{
						HmiObjectHandleList list;
						// Null and empty input both become an empty list, keeping a list-shaped
						// entry non-null.
						if (handles != null && handles.Length != 0)
						{
							list = new HmiObjectHandleList(handles, 0, handles.Length);
						}
						else
						{
							list = new HmiObjectHandleList();
						}
						((IPropertyTable)o)[name] = list;
					}
					else
					{
						((IPropertyTable)o)[name] = handles;
					}
				}
			}
			catch (System.NotSupportedException e) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "SetValues"); }
		}
	}
}
