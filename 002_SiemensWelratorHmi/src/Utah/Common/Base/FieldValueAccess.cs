/*
 * Reads and writes handle values stored in one reflected field of an object, by wrapping
 * FieldInfo.GetValue and FieldInfo.SetValue. The single-value accessors treat the field as holding
 * one HmiObjectHandle. The multi-value accessors accept a field that holds either a
 * HmiObjectHandle array or an IHmiObjectHandleList, and convert between the two. Reflection
 * exceptions are caught and written to the error log instead of being thrown. As a result, a
 * failed read returns an empty handle or an empty array, and a failed write leaves the object
 * unchanged.
 */
using System;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// A field value access object that gets and sets values from field of an <see cref="IHmiObject"/>.
	/// </summary>
	public class FieldValueAccess : BaseValueAccess
	{
		/// <summary>
		/// The field that every accessor reads and writes; it is assigned once by the constructor
		/// and applies to any object passed in.
		/// </summary>
		private System.Reflection.FieldInfo fieldInfo;

		/// <summary>
		/// Initializes the FieldValueAccess with the given <paramref name="fieldInfo"/>.
		/// </summary>
		/// <param name="fieldInfo">Defines the <see cref="T:System.Reflection.FieldInfo"/>
		/// which used for access.</param>
		public FieldValueAccess(FieldInfo fieldInfo)
		{
			this.fieldInfo = fieldInfo;
		}

		/// <summary>
		/// See <see cref="IValueAccess.GetValue"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override HmiObjectHandle GetValue(IHmiObject o)
		{
			// This default is returned when the field holds null or a value that is not a
			// HmiObjectHandle, or when reflection throws.
			HmiObjectHandle handle = HmiObjectHandle.Empty;
			try
			{
				// For an instance field, a null or wrongly typed object makes GetValue throw
				// TargetException or ArgumentException; the handlers below log it and the method
				// returns Empty.
				object value = fieldInfo.GetValue(o);
				if (value != null && value is HmiObjectHandle)
				{
					handle = (HmiObjectHandle)value;
				}
			}
			catch (System.ArgumentNullException e1) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e1, "SetValues"); }
			catch (System.Reflection.TargetException e2) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e2, "GetValue"); }
			catch (System.NotSupportedException e3) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e3, "GetValue"); }
			catch (System.FieldAccessException e6) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e6, "GetValue"); }
			catch (System.ArgumentException e7) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e7, "GetValue"); }
			return handle;
		}

		/// <summary>
		/// See <see cref="IValueAccess.GetValues"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override HmiObjectHandle[] GetValues(IHmiObject o)
		{
			// An empty array, never null, is returned on every miss, so callers can iterate the
			// result without a null check.
			HmiObjectHandle[] theHandles = new HmiObjectHandle[0];
			try
			{
				object value = fieldInfo.GetValue(o);
				if (value != null)
				{
					if (value is HmiObjectHandle[])
					{
						// The cast does not copy, so the caller receives the same array instance
						// that the field holds.
						theHandles = (HmiObjectHandle[])value;
					}
					else if (value is IHmiObjectHandleList)
					{
						// A list is converted with ToArray; a value of any other type falls
						// through and leaves the result empty.
						theHandles = ((IHmiObjectHandleList)value).ToArray();
					}
				}
			}
			catch (System.ArgumentNullException e1) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e1, "SetValues"); }
			catch (System.Reflection.TargetException e2) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e2, "GetValues"); }
			catch (System.NotSupportedException e3) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e3, "GetValues"); }
			catch (System.FieldAccessException e6) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e6, "GetValues"); }
			catch (System.ArgumentException e7) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e7, "GetValues"); }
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
			try
			{
				// A null object is ignored silently instead of reaching reflection.
				if (o != null)
				{
					// The handle is boxed for SetValue; a field whose type cannot take a
					// HmiObjectHandle raises ArgumentException, which is logged.
					fieldInfo.SetValue(o, handle);
				}
			}
			catch (System.ArgumentNullException e1) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e1, "SetValues"); }
			catch (System.FieldAccessException e2) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e2, "SetValue"); }
			catch (System.Reflection.TargetException e3) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e3, "SetValue"); }
			catch (System.ArgumentException e6) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e6, "SetValue"); }
		}

		/// <summary>
		/// See <see cref="IValueAccess.SetValues"/>.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="handles"></param>
		/// <param name="backRefHandling">The <see cref="BackRefHandling"/>.</param>
		public override void SetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
		{
			try
			{
				if (o != null)
				{
					// The field type must match exactly; such a field receives the caller's array
					// reference itself, null included.
					if (fieldInfo.FieldType == typeof(HmiObjectHandle[]))
					{
						fieldInfo.SetValue(o, handles);
					}
					else if (typeof(IHmiObjectHandleList).IsAssignableFrom(fieldInfo.FieldType))
					{
						HmiObjectHandleList list;
						// Null and empty input both produce an empty list, so a list-typed field
						// is never set to null here; for example, three handles give a list built
						// from index 0 with length 3.
						if (handles != null && handles.Length != 0)
						{
							list = new HmiObjectHandleList(handles, 0, handles.Length);
						}
						else
						{
							list = new HmiObjectHandleList();
						}
						// If the field's declared list type cannot hold a HmiObjectHandleList,
						// SetValue throws ArgumentException, which is logged.
						fieldInfo.SetValue(o, list);
					}
				}
			}
			catch (System.ArgumentNullException e1) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e1, "SetValues"); }
			catch (System.FieldAccessException e2) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e2, "SetValues"); }
			catch (System.Reflection.TargetException e3) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e3, "SetValues"); }
			catch (System.ArgumentException e7) { Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e7, "SetValues"); }
		}
	}
}
