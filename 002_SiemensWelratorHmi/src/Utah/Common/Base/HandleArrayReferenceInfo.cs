using System;
using System.ComponentModel;
using Project			= Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base {
	/// <summary>
	/// Represents a reference to an array of handles.
	/// </summary>
	public class HandleArrayReferenceInfo : HandleReferenceInfo {

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="property">PropertyDescriptor representing the reference.</param>
		/// <param name="copyMode">The copy mode of the reference.</param>
		/// <param name="forceCopy">The force copy flag of the reference.</param>
		/// <param name="replaceable">The replacable flag of the reference.</param>
		/// <param name="skipWhenComparing">The skip-when-comparing flag of the reference.</param>
		/// <param name="isReadOnly">The read-only flag of the reference (derived from the property descriptor).</param>
		/// <param name="isReusableReference">Indicates if the reference is reusable.</param>
		/// <param name="fieldValueAccess">Interface used for accessing the backing field or governing property.</param>
		public HandleArrayReferenceInfo(PropertyDescriptor property, CopyModes copyMode, BoolOrUndefined forceCopy, BoolOrUndefined replaceable, BoolOrUndefined skipWhenComparing, BoolOrUndefined isReadOnly, ReusableTypes isReusableReference, IFieldValueAccess fieldValueAccess) :
			base(property, copyMode, forceCopy, replaceable, skipWhenComparing, isReadOnly, isReusableReference, fieldValueAccess) {
		}

		///<summary>
		/// Optimized constructor for readonly reference infos.
		///</summary>
		///<param name="property">PropertyDescriptor representing the reference.</param>
		///<param name="fieldValueAccess">Interface used for accessing the backing field or governing property.</param>
		public HandleArrayReferenceInfo(PropertyDescriptor property, IFieldValueAccess fieldValueAccess) :
			this(property, CopyModes.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, ReusableTypes.Undefined, fieldValueAccess) {
		}


		/// <summary>
		/// Determines whether the reference is an array of handles. This overridden
		/// method always returns true.
		/// </summary>
		/// <param name="o">Ignored by this implementation.</param>
		public override bool IsArray(IHmiObject o) {
			// This override and the single-value accessors that throw below must agree; callers
			// are expected to check IsArray first and use the array accessors.
			return true;
		}

		protected override HmiObjectHandle InternalGetValue(IHmiObject o) {
			throw new InvalidOperationException("Cannot retrieve a single value for a reference to an array of handles.");
		}

		protected override void InternalSetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling) {
			throw new InvalidOperationException("Cannot set a single value for a reference to an array of handles.");
		}

		/// <summary>
		/// Returns an empty array, never null, for a null object, a missing descriptor, a null
		/// value or a value of another type.
		/// </summary>
		protected override HmiObjectHandle[] InternalGetValues(IHmiObject o) {
			HmiObjectHandle[] value = new HmiObjectHandle[0];
			//Check whether the return value is null, to avoid later NRE problems.
			try {
				if ((o != null) &&
				   (Attributes.Property != null)) {
					// The value is read through the descriptor held in Attributes, which a derived
					// class can replace through the protected setter.
					object retVal = Attributes.Property.GetValue(o);

					// Anything that is not a HmiObjectHandle[] is ignored and the empty array is
					// kept, for example a boxed single handle.
					if ((retVal != null) &&
						(retVal is HmiObjectHandle[])) {
						value = (HmiObjectHandle[])retVal;
					}
				}
			} catch (ArgumentNullException exception) {
				// Only ArgumentNullException from the descriptor is logged and swallowed; the
				// empty array is still returned and every other exception propagates.
				ErrorLogFile.AddMessageToLogFile(this, exception, "InternalGetValues");
			}
			return value;
		}

		/// <summary>
		/// backRefHandling is not used here; the array is written as given, null included.
		/// </summary>
		protected override void InternalSetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling) {
			try {
				if ((o != null) &&
					(Attributes.Property != null)) {
					// The caller's array instance is handed to the descriptor as it is; no copy is
					// made here.
					Attributes.Property.SetValue(o, handles);
				}
			} catch (ArgumentNullException exception) {
				ErrorLogFile.AddMessageToLogFile(this, exception, "InternalSetValues");
			}

		}
	}
}
