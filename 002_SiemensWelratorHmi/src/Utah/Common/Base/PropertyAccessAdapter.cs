/*
 * Adapts one named property of an HMI object to the property-adapter contract, reading, writing,
 * validating and describing it through the object's IPropertyAccess and IPropertyValid interfaces.
 * Writes arrive through the base class's PropertyValue setter, which pre-processes the value and
 * then runs DoSetPropertyValue inside a transaction. DoSetPropertyValue turns core objects into
 * handles and asks CanWrite before it calls SetProperty. Change notification is set up lazily: the
 * first listener hooks either the dependency handler or the object's ObjectChanged event, and the
 * last listener unhooks that same source. The type, converter and editor all come from the
 * descriptor that IPropertyAccess returns for the name.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class PropertyAccessAdapter : PropertyAdapterBase, IPropertyAdapterInitialize
	{
		/// <summary>
		/// Created once per adapter for this object and property. When it is non-null, it replaces
		/// ObjectChanged as the source of change notifications.
		/// </summary>
		private PropertyDependencyHandler m_DependPropAdapter;

		private IHmiObject m_HmiObject;

		public PropertyAccessAdapter(IHmiObject hmiObject, string propertyName)
			: base(propertyName)
		{
			m_HmiObject = hmiObject;
			m_DependPropAdapter = PropertyDependencyHandler.CreateInstance(hmiObject, propertyName);
		}

		/// <summary>
		/// Raises two notifications in a fixed order. The first is a full refresh without a
		/// control-state update, and the second is a user-defined one that does update control
		/// state. HandleObjectChanged raises the same pair.
		/// </summary>
		void DependPropAdapterPropertyChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(null, false, PropertyChangedReason.All);
			OnPropertyChanged(null, true, PropertyChangedReason.UserDefined);
		}

		private void HandleObjectChanged(object sender, ObjectChangedEventArgs args)
		{
			string propertyName = args.PropertyName;
			// Events for other properties are ignored. A null or empty property name counts as a
			// change to every property, so it also triggers the pair.
			if (IsListenerConnected && IsAffected(propertyName))
			{
				OnPropertyChanged(null, false, PropertyChangedReason.All);
				OnPropertyChanged(null, true, PropertyChangedReason.UserDefined);
			}
		}

		protected override IWorkingContext DoGetWorkingContext()
		{
			return HmiObject.Context.PeWorkingContext;
		}

		protected override object DoGetPropertyOwner()
		{
			return HmiObject;
		}

		protected override ICoreObject DoGetCoreObject()
		{
			return HmiObject.CoreObject;
		}

		protected override Type DoGetPropertyType()
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			// The type is null when the object exposes no descriptor for this name.
			if (propertyDescriptor == null) {
				return null;
			}

			return propertyDescriptor.PropertyType;
		}

		protected override object DoGetPropertyValue()
		{
			PropertyResults result = PropertyResults.PropertyNotExist;
			// The result code is not inspected; only a non-null value is post-processed.
			object obj = PropertyAccess.GetProperty(PropertyName, out result);
			if (obj != null) {
				HmiObjectHandle hmiObjectHandle = obj as HmiObjectHandle;
				// A handle is replaced by its Browsable view, so callers see that object instead
				// of the raw handle.
				if (hmiObjectHandle != null) {
					obj = hmiObjectHandle.Browsable;
				}
			}

			return obj;
		}

		protected override void DoSetPropertyValue(object value)
		{
			// A core object may be passed directly or fetched from a service provider. It is
			// converted to a handle only when the descriptor's type is HmiObjectHandle or derives
			// from it; otherwise the original value is written.
			ICoreObject coreObject = value as ICoreObject;
			if (coreObject == null &&
				value is IServiceProvider) {
				coreObject = ((IServiceProvider)value).GetService(typeof(ICoreObject)) as ICoreObject;
			}
			
			if (coreObject != null) {
				PropertyDescriptor propertyDescriptor = PropertyDescriptor;
				if (propertyDescriptor != null && typeof(HmiObjectHandle).IsAssignableFrom(propertyDescriptor.PropertyType)) {
					value = HmiObjectConstants.GetHandleFromCoreObject(coreObject);
				}
			}

			ValidationScenario scenario = ValidationScenario.None;
			HmiMultiLanguageString theReasonForInvalid;
			// A value that CanWrite rejects is dropped without writing. Only when an external
			// application is active is the rejection reason raised as a non-recoverable exception.
			if (PropertyAccess.CanWrite(PropertyName, value, false, out theReasonForInvalid, scenario)) {
				PropertyAccess.SetProperty(PropertyName, value);
			}
			else {
				if (Context.IsExternalApplicationActive) {
					Context.HmiHelperService.ThrowNonRecoverableException(theReasonForInvalid);
				}
			}
		}

		protected override bool DoGetIsDefaultValue()
		{
			PropertyResults result = PropertyResults.PropertyNotExist;
			bool isDefault = PropertyAccess.IsDefaultProperty(PropertyName, PropertyValue, out result);
			// The base fallback is used whenever the lookup does not report success. That fallback
			// is the base adapter's answer, or false.
			if (result != PropertyResults.Successfull) {
				return base.DoGetIsDefaultValue();
			}

			return isDefault;
		}

		protected override object DoPreProcessValue(object value, CultureInfo cultureInfo)
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			if (propertyDescriptor == null) {
				return value;
			}

			object convertedValue = value;
			if (value == null) {
				// Only a null bound for exactly HmiObjectHandle becomes the empty handle; a null
				// for any other type passes through.
				if (propertyDescriptor.PropertyType == typeof(HmiObjectHandle)) {
					convertedValue = HmiObjectHandle.Empty;
				}
			}
			// If the value type does not match the target type and a type converter is available,
			// then convert the value via the type converter.
			else if (!(propertyDescriptor.PropertyType.IsAssignableFrom(value.GetType()))) {
				// For example, a string passed for a non-string property goes through the
				// converter only if the converter reports it can convert from string. Otherwise
				// the unconverted value is returned, and the later CanWrite or IsValid call judges
				// it.
				HmiTypeDescriptorContext typeDescriptorContext = 
					new HmiTypeDescriptorContext(null, null, HmiObject, propertyDescriptor);
				if (TypeConverter != null && TypeConverter.CanConvertFrom(typeDescriptorContext, value.GetType())) {
					convertedValue = TypeConverter.ConvertFrom(typeDescriptorContext, cultureInfo, value);
				}
			}

			return convertedValue;
		}

		protected override bool DoGetReadOnly()
		{
			// Without a descriptor the property counts as read-only, which also makes DoCanWrite
			// refuse every PropertyValue assignment.
			if (PropertyDescriptor == null) {
				return true;
			}

			return PropertyAccess.IsReadonly(PropertyName);
		}

		protected override bool DoGetEnable()
		{
			IPropertyValid propertyValid = PropertyValid;
			// Enabled means the object does not report the Disabled state for this property.
			// Objects without IPropertyValid fall back to the base rule.
			if (propertyValid != null) {
				object objvalue = null;
				return !propertyValid.GetPropertyState(PropertyName, PropertyState.Disabled, out objvalue);
			}

			return base.DoGetEnable();
		}

		protected override bool DoGetBrowsable()
		{
			return PropertyAccess.IsBrowsable(PropertyName);
		}

		protected override TypeConverter DoGetTypeConverter()
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			if (propertyDescriptor == null) {
				return null;
			}

			return HmiTypeConverterProxy.GetInstance(propertyDescriptor, HmiObject);
		}

		protected override object DoGetTypeEditor()
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			if (propertyDescriptor == null) {
				return null;
			}

			return propertyDescriptor.GetEditor(typeof(UITypeEditor));
		}

		protected override void DoFirstPropertyChangedListenerAdded()
		{
			// Only one notification source is used: the dependency handler when present, otherwise
			// the object's change event. DoLastPropertyChangedListenerRemoved makes the same
			// choice, so the same source is unhooked.
			if (m_DependPropAdapter != null) {
				m_DependPropAdapter.PropertyChanged += new EventHandler(DependPropAdapterPropertyChanged);
				return;
			}

			HmiObjectEvents.ObjectChangedEvent += new ObjectChangedEventHandler(HandleObjectChanged);
		}

		protected override void DoLastPropertyChangedListenerRemoved()
		{
			if (m_DependPropAdapter != null) {
				m_DependPropAdapter.PropertyChanged -= new EventHandler(DependPropAdapterPropertyChanged);
				return;
			}

			HmiObjectEvents.ObjectChangedEvent -= new ObjectChangedEventHandler(HandleObjectChanged);
		}

		protected override bool DoGetService(Type serviceType, out object service)
		{
			service = null;
			bool found = false;
			// Only ITextCategoryInfo is answered here. It is found by resolving the text category
			// name for this property and then looking that name up on the object's device. Any
			// other type, an empty category name or a missing info object returns false, which
			// lets the base class supply its defaults.
			if (serviceType == typeof(ITextCategoryInfo)) {
				IHmiObject device = HmiObject != null ? HmiObject.Device : null;
				string categoryName = HmiTextCategoryService.GetCategoryNameFromHmiObject(HmiObject, PropertyName);
				if (!string.IsNullOrEmpty(categoryName)) {
					service = HmiTextCategoryService.GetTextCategoryInfo(device, categoryName);
					if (service != null) {
						found = true;
					}
				}
			}

			return found;
		}

		protected override bool DoValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			// Requires the object to implement IPropertyAccess and, because of the cast below,
			// IPropertyValid.
			if (PropertyAccess == null) {
				throw new InvalidOperationException("no property access available.");
			}
			if (PropertyName == null) {
				throw new InvalidOperationException("no property name associated.");
			}

			// A property without a descriptor always passes.
			if (PropertyDescriptor == null) {
				return true;
			}

			ValidationScenario scenario = ValidationScenario.None;
			if (errorInfo != null) {
				scenario |= ValidationScenario.InvalidReasonRequired;
			}

			// The value gets the same pre-processing as a write, with core objects turned into
			// handles, so the check sees the value that would be stored.
			inputValue = DoPreProcessValue(inputValue, cultureInfo);

			HmiMultiLanguageString theReasonForInvalid;
			ICoreObject coreObject = inputValue as ICoreObject;
			if (coreObject != null) {
				inputValue = HmiObjectConstants.GetHandleFromCoreObject(coreObject);
			}

			bool valid = ((IPropertyValid)PropertyAccess).IsValid(PropertyName, inputValue, out theReasonForInvalid, scenario);

			PropertyResults propertyResult;
			bool canWrite = true;
			// CanWrite runs only when the value differs from the current one; an unchanged value
			// keeps canWrite true. The reason from CanWrite, when set, overwrites the one from
			// IsValid.
			if (!Object.Equals(PropertyAccess.GetProperty(PropertyName, out propertyResult), inputValue)) {
				// We have to call CanWrite to find out, which internal properties were also changed.
				canWrite = PropertyAccess.CanWrite(PropertyName, inputValue, false, out theReasonForInvalid, scenario);
			}

			// errorInfo is filled only when the write is allowed, and the method returns canWrite
			// rather than the IsValid result. For example, a value that IsValid rejects but
			// CanWrite accepts returns true, with errorInfo set to Error.
			if (canWrite && errorInfo != null) {
				errorInfo.ErrorState = valid ? ErrorState.Normal : ErrorState.Error;
				if (theReasonForInvalid != null) {
					errorInfo.ErrorDescription = theReasonForInvalid.ToString();
				}
			}

			return canWrite;
		}

		protected override IList WorkedOnObjects()
		{
			// The transaction records the core object instead of the base class's default, which
			// is the property owner.
			return new object[] { DoGetCoreObject() };
		}

		private bool IsAffected(string propertyName)
		{
			// Example: for PropertyName "Text", a change named "Text", null or empty matches.
			// "Color" or "text" does not match, because the comparison is ordinal.
			if (string.IsNullOrEmpty(propertyName)) {
				return true;
			}
			else if (PropertyName.Equals(propertyName)) {
				return true;
			}
			return false;
		}

		private IHmiObject HmiObject {
			get { return m_HmiObject; }
		}
		/// <summary>
		/// Each of these views is a cast of the same object and is null when the object does not
		/// implement that interface.
		/// </summary>
		private IPropertyAccess PropertyAccess
		{
			get 
			{
				return m_HmiObject as IPropertyAccess;
			}
		}
		private IPropertyValid PropertyValid
		{
			get { return m_HmiObject as IPropertyValid; }
		}
		private IHmiObjectEvents HmiObjectEvents
		{
			get { return m_HmiObject as IHmiObjectEvents; }
		}

		protected override PropertyDescriptor DoGetPropertyDescriptor()
		{
			return PropertyAccess.GetPropertyDescriptor(PropertyName);
		}
	}
}
