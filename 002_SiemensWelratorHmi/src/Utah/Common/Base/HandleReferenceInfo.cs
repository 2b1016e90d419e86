using System;
using System.ComponentModel;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base {
	/// <summary>
	/// Implementation of IReferenceInfo that derives from BaseReferenceInfo.
	/// This implementation represents a reference to a single HMI object,
	/// accessed through a property descriptor.
	/// </summary>
	public class HandleReferenceInfo : BaseReferenceInfo {

		/// <summary>
		/// Wraps the descriptor that both reads the reference value and supplies the copy, compare,
		/// replace and reuse rules.
		/// </summary>
		private PropertyDescriptorReferenceAttributes attributes;

		/// <summary>
		/// Constructor that takes one of each attribute value relevant to this class.
		/// </summary>
		/// <param name="property">Property descriptor on which the attributes are located attribute references the property.</param>
		/// <param name="copyMode">The copy mode of the reference.</param>
		/// <param name="forceCopy">Indicates whether the reference should be copied (for copy/paste operations.</param>
		/// <param name="replaceable">Indicates whether assignment operations are permitted.</param>
		/// <param name="skipWhenComparing">Indicates whether the reference should be skipped when comparing two objects.</param>
		/// <param name="isReadOnly">Indicates whether the reference is readonly (derived from the property descriptor).</param>
		/// <param name="isReusableReference">Indicates if the reference is reusable.</param>
		/// <param name="fieldValueAccess">Interface used for accessing the backing field or governing property.</param>
		public HandleReferenceInfo(PropertyDescriptor property, CopyModes copyMode, BoolOrUndefined forceCopy, BoolOrUndefined replaceable, BoolOrUndefined skipWhenComparing, BoolOrUndefined isReadOnly, ReusableTypes isReusableReference, IFieldValueAccess fieldValueAccess) :
			base(copyMode, forceCopy, replaceable, skipWhenComparing, isReadOnly, isReusableReference, fieldValueAccess) {
			// Flags passed to the base are stored there, while the Internal getters below always
			// read the descriptor attributes.
			attributes = new PropertyDescriptorReferenceAttributes(property);
		}

		///<summary>
		/// Constructor for optimized creation of readonly reference infos.
		///</summary>
		///<param name="property">Property descriptor on which the attributes are located attribute references the property.</param>
		///<param name="fieldValueAccess">Interface used for accessing the backing field or governing property.</param>
		public HandleReferenceInfo(PropertyDescriptor property, IFieldValueAccess fieldValueAccess) :
			this(property, CopyModes.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, BoolOrUndefined.Undefined, ReusableTypes.Undefined, fieldValueAccess) {
		}

		/// <summary>
		/// Returns the name of the reference property.
		/// </summary>
		public override string Name {
			// Throws NullReferenceException if the info was built with a null descriptor, although
			// the value accessors below tolerate one.
			get { return attributes.Property.Name; }
		}

		/// <summary>
		/// Determines whether the reference is an array of handles. This overridden
		/// method always returns false.
		/// </summary>
		/// <param name="o">Ignored by this implementation.</param>
		public override bool IsArray(IHmiObject o) {
			return false;
		}


		protected override bool InternalGetSkipWhenComparing() {
			return attributes.GetSkipWhenComparing();
		}

		/// <summary>
		/// Determines the copy mode of the reference by evaluating the associated property
		/// descriptor for the various Copy attributes.
		/// </summary>
		protected override CopyModes InternalGetCopyMode() {
			return attributes.GetCopyMode();
		}
		/// <summary>
		/// Gets whether the reference should be forcibly copied.
		/// </summary>
		protected override bool InternalGetForceCopy() {
			return attributes.GetForceCopy();
		}

		/// <summary>
		/// Gets whether the reference can be replaced.
		/// </summary>
		protected override bool InternalGetReplaceable() {
			return attributes.GetReplaceable();
		}

		/// <summary>
		/// Gets whether the reference is read-only.
		/// </summary>
		protected override bool InternalGetIsReadOnly() {
			return attributes.GetIsReadOnly();
		}

		/// <summary>
		/// Gets whether the reference is reusable.
		/// </summary>
		protected override ReusableTypes InternalGetIsReusableReference() {
			return attributes.GetIsReusableReference();
		}

		/// <summary>
		/// Returns the value of the reference (as a HmiObjectHandle).
		/// </summary>
		/// <param name="o">The HMI object on which to obtain the reference.</param>
		protected override HmiObjectHandle InternalGetValue(IHmiObject o) {
			// Returns HmiObjectHandle.Empty, never throws, for a null object, a missing descriptor
			// or a value that is not a handle.
			HmiObjectHandle value = HmiObjectHandle.Empty;
			//Check whether the return value is null, to avoid later NRE problems.
			try {
				if ((o != null) &&
					(attributes.Property != null)) {
					object retVal = attributes.Property.GetValue(o);
					// The type test also rejects boxed values of other types, for example a
					// HmiObjectHandle[] left on the property.
					if ((retVal != null) &&
						(retVal is HmiObjectHandle)) {
						value = (HmiObjectHandle)retVal;
					}
				}
			} catch (ArgumentNullException exception) {
				// Only ArgumentNullException is swallowed and logged, leaving the empty handle;
				// other descriptor exceptions reach the caller.
				ErrorLogFile.AddMessageToLogFile(this, exception, "InternalGetValue");
			}
			return value;
		}

		/// <summary>
		/// Sets the value of the reference.
		/// </summary>
		/// <param name="o">The HMI object on which to set the reference.</param>
		/// <param name="handle">The value to be set (as a HmiObjectHandle).</param>
		protected override void InternalSetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling) {
			// backRefHandling is ignored; the handle is written directly through the descriptor.
			try {
				if ((o != null) &&
					(attributes.Property != null)) {
					attributes.Property.SetValue(o, handle);
				}
			} catch (ArgumentNullException exception) {
				ErrorLogFile.AddMessageToLogFile(this, exception, "InternalSetValue");
			}
		}

		/// <summary>
		/// This method throws an exception. This implementation of IRefernceInfo
		/// is not an array reference but a single handle reference. Call InternalGetValue to 
		/// retrieve the actual value.
		/// </summary>
		/// <param name="o">Not used by this implementation.</param>
		protected override HmiObjectHandle[] InternalGetValues(IHmiObject o) {
			throw new InvalidOperationException("Cannot retrieve an array of handles for a single handle reference.");
		}

		/// <summary>
		/// This method throws an exception. This implementation of IRefernceInfo
		/// is not an array reference but a single handle reference. Call InternalSetValue to
		/// set the actual value.
		/// </summary>
		/// <param name="o">Not used by this implementation.</param>
		/// <param name="handles">Not used by this implementation.</param>
		protected override void InternalSetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling) {
			throw new InvalidOperationException("Cannot set an array of handles for a single handle reference.");
		}

		protected PropertyDescriptorReferenceAttributes Attributes {
			get { return attributes; }
			// Replacing the attributes object changes both the descriptor used for values and the
			// source of every copy and compare flag.
			set { attributes = value; }
		}
	}


	/// <summary>
	/// Reads reference semantics from the attributes on a property descriptor; every method
	/// dereferences the descriptor, so it must not be null.
	/// </summary>
	public class PropertyDescriptorReferenceAttributes {
		private PropertyDescriptor property;

		internal PropertyDescriptorReferenceAttributes(PropertyDescriptor property) {
			this.property = property;
		}

		/// <summary>
		/// Gets whether the NoCompare attribute is set on the property descriptor.
		/// </summary>
		internal bool GetSkipWhenComparing() {
			Attribute attribute = property.Attributes[typeof(NoCompareAttribute)];
			// Only the presence of NoCompareAttribute counts; its content is not read.
			return (attribute != null);
		}

		/// <summary>
		/// Gets the copy mode by evaluating the attribute of the specific property descriptor.
		/// </summary>
		internal CopyModes GetCopyMode() {
			// A read-only property always gets CopyModes.Default, whatever copy attributes it
			// carries.
			if (!GetIsReadOnly()) {
				// The order sets precedence: Deep beats Flat, and Flat beats OpenReference, when
				// several attributes are present.
				if (property.Attributes[typeof(DeepCopyAttribute)] != null) {
					return CopyModes.Deep;
				} else if (property.Attributes[typeof(FlatCopyAttribute)] != null) {
					return CopyModes.Flat;
				} else if (property.Attributes[typeof(OpenReferenceCopyAttribute)] != null) {
					return CopyModes.OpenReference;
				}
			} else {
				return CopyModes.Default;
			}
			// A writable property with none of the three copy attributes also gets Default.
			return CopyModes.Default;
		}

		/// <summary>
		/// Gets the force copy attribute from a specific property descriptor.
		/// </summary>
		internal bool GetForceCopy() {
			return (property.Attributes[typeof(ForceCopyAttribute)] != null);
		}

		/// <summary>
		/// Gets the replaceable attribute from a specific property descriptor.
		/// </summary>
		internal bool GetReplaceable() {
			// Inverted sense: the reference is replaceable unless NoReplaceAttribute is present.
			return (property.Attributes[typeof(NoReplaceAttribute)] == null);
		}

		/// <summary>
		/// Gets whether the reference is read-only (diretly from the property descriptor).
		/// </summary>
		internal bool GetIsReadOnly() {
			return property.IsReadOnly;
		}

		/// <summary>
		/// Gets whether the reference is reusable.
		/// </summary>
		internal ReusableTypes GetIsReusableReference() {
			// NonReusable is checked first, so it wins when both it and Reusable are present.
			Attribute attribute = property.Attributes[typeof(NonReusableAttribute)];

			if (attribute != null) {
				return ReusableTypes.NonReusable;
			}

			attribute = property.Attributes[typeof(ReusableAttribute)];

			if (attribute != null) {
				return ReusableTypes.Reusable;
			}

			// Default means neither attribute was found, which is different from an explicit
			// Reusable.
			return ReusableTypes.Default;
		}

		public PropertyDescriptor Property {
			get {
				return property;
			}
		}
	}
}
