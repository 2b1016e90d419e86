/*
 * Provides the shared workflow for property adapters. Derived types supply value access, type,
 * owner and working context through abstract Do* members, and the public properties and methods
 * call those hooks on every access without caching. Writes through PropertyValue pass a read-only
 * check, pre-processing and a change test, then run inside a named undoable transaction;
 * SetValueWithoutCommand skips both the check and the transaction. An optional base adapter, set
 * with SetBasePropertyAdapter, supplies defaults for converter, editor, read-only, browsable,
 * enable and default-value state. The PropertyChanged event tells derived types when its first
 * listener arrives and its last one leaves, so they hook outside change sources only while they
 * are needed.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public abstract class PropertyAdapterBase : IPropertyAdapter, IServiceProvider, IPropertyValidateValue,
		IPromptTextServiceProvider, IReplacementTextServiceProvider, IPropertyDefaultValue
	{
		string m_PropertyName;
		ICommandProcessor m_CommandProcessor;
		/// <summary>
		/// Optional fallback adapter. When it is null, each Do* default returns its own fixed
		/// answer.
		/// </summary>
		IPropertyAdapter m_BaseAdapter;

		protected abstract object DoGetPropertyValue();

		protected abstract void DoSetPropertyValue(object value);

		protected abstract Type DoGetPropertyType();

		protected abstract object DoGetPropertyOwner();

		protected abstract IWorkingContext DoGetWorkingContext();

		protected PropertyAdapterBase(string propertyName)
		{
			// An empty name is rejected as well as null, and both throw ArgumentNullException.
			if (string.IsNullOrEmpty(propertyName)) {
				throw new ArgumentNullException("propertyName");
			}
			m_PropertyName = propertyName;
		}

		public object GetService(Type serviceType)
		{
			object service;
			
			// Derived types answer first through DoGetService. Only if they decline does the
			// adapter return itself for the four interfaces it implements; any other type yields
			// null.
			if (!DoGetService(serviceType, out service))	{
				if(serviceType == typeof(IPropertyValidateValue)) {
					service = this;
				}
				else if(serviceType == typeof(IPromptTextServiceProvider)) {
					service = this;
				}
				else if (serviceType == typeof(IReplacementTextServiceProvider)) {
					service = this;
				}
				else if (serviceType == typeof(IPropertyDefaultValue)) {
					service = this;
				}
			}
			return service;
		}

		public void OnPropertyChanged(IErrorInfo errorInfo, bool updateControlState, PropertyChangedReason reason)
		{
			// The event arguments are built only when someone is listening.
			if (m_PropertyChanged != null) {
				PropertyAdapterUpdateEventArgs updateEventArgs = new PropertyAdapterUpdateEventArgs();
				updateEventArgs.ErrorInfo = errorInfo;
				updateEventArgs.UpdateControlState = updateControlState;
				updateEventArgs.PropertyChangedReason = reason;

				FirePropertyChanged(this, updateEventArgs);
			}
		}

		public void SetBasePropertyAdapter(IPropertyAdapter baseAdapter)
		{
			m_BaseAdapter = baseAdapter;
		}

		public object PropertyValue
		{
			get {
				return DoGetPropertyValue();
			}
			set {
				// A read-only property makes the assignment a silent no-op.
				if (!DoCanWrite(value)) {
					return;
				}

				object processedValue = DoPreProcessValue(value, CultureInfo.InvariantCulture);
				// Change test: processed 5 against current 5 is no change, and null against null
				// is no change, but null against 3 is a change. Equality uses the processed
				// value's Equals, so the converted value is compared rather than the raw input.
				bool valueHasChanged = (processedValue != null) ? !processedValue.Equals(PropertyValue) : PropertyValue != null;
				if (valueHasChanged) {
					MultiLanguageString transactionName = CreateTransactionName();
					// An active external application selects OnlyInIFrame; otherwise the strategy
					// is OnlyInPFrame.
					CommandProcessingStrategy commandProcessingStrategy = Context.IsExternalApplicationActive
						? CommandProcessingStrategy.OnlyInIFrame
						: CommandProcessingStrategy.OnlyInPFrame;

					CommandResult result = Context.ExecuteInTransaction(transactionName, () => {
							DoSetPropertyValue(processedValue);
							return new CommandResult(CommandReturnCodes.Handled, null);
						},
						WorkedOnObjects(), false, commandProcessingStrategy);

					// A failure captured by the transaction is rethrown to the caller of the
					// setter.
					if (result.Exception != null) {
						throw result.Exception;
					}
				}
			}
		}

		/// <summary>
		/// Lists the objects the transaction records as worked on; by default that is the owner
		/// alone.
		/// </summary>
		protected virtual IList WorkedOnObjects()
		{
			return new List<object>() { PropertyOwner };
		}

		protected PropertyDescriptor PropertyDescriptor
		{
			// Recomputed on each access through DoGetPropertyDescriptor.
			get { return DoGetPropertyDescriptor(); }
		}

		protected virtual PropertyDescriptor DoGetPropertyDescriptor()
		{
			// Returns null when the owner has no property of that name.
			if (!string.IsNullOrEmpty(PropertyName) && PropertyOwner != null) {
				return TypeDescriptor.GetProperties(PropertyOwner)[PropertyName];
			}

			return null;
		}

		protected virtual MultiLanguageString CreateTransactionName()
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			IHmiObject hmiObject = DoGetHmiObject(PropertyOwner);
			// When there is both an HMI object and a descriptor, the undo name includes the
			// property's localized display name. Otherwise a generic edit-property name is used.
			if (hmiObject != null && propertyDescriptor != null) {
				string propDisplayName = StringLocalizer.GetPropertyDisplayName(hmiObject.HmiType, PropertyName, propertyDescriptor.DisplayName);
				return TransactionNameHelper.CreateTransactionName(new object[] { PropertyOwner }, "Undo.EditExtProperty", propDisplayName);
			}

			return new MultiLanguageString("Undo.EditProperty", CommonTransactionNames.ResourceType);
		}

		protected IContext Context
		{
			get {
				// Looks up the object factory on every access and returns its manager context. No
				// working context yields null, while a working context without the factory throws.
				IWorkingContext workingContext = DoGetWorkingContext();
				if (workingContext != null) {
					IHmiObjectFactory hmiObjectFactory = workingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as IHmiObjectFactory;
					if (hmiObjectFactory == null) {
						throw new InvalidOperationException("No IHmiObjectFactory available.");
					}
					return hmiObjectFactory.ManagerContext;
				}
				return null;
			}
		}

		public virtual void SetValueWithoutCommand(object value)
		{
			// Uses the same pre-processing and change test as the PropertyValue setter, but with
			// no read-only check and no transaction. The write therefore bypasses DoCanWrite and
			// command processing.
			object processedValue = DoPreProcessValue(value, CultureInfo.InvariantCulture);
			bool valueHasChanged = (processedValue != null) ? !processedValue.Equals(PropertyValue) : PropertyValue != null;
			if (valueHasChanged) {
				DoSetPropertyValue(processedValue);
			}
		}

		public TypeConverter TypeConverter
		{
			get { return DoGetTypeConverter(); }
		}

		public object TypeEditor
		{
			get { return DoGetTypeEditor(); }
		}

		public bool ReadOnly
		{
			get { return DoGetReadOnly(); }
		}

		public bool Browsable
		{
			get { return DoGetBrowsable(); }
		}

		public bool Enable
		{
			get { return DoGetEnable(); }
		}

		public string PropertyName
		{
			get { return m_PropertyName; }
		}

		public object PropertyOwner
		{
			get { return DoGetPropertyOwner(); }
		}

		public Type PropertyType
		{
			get { return DoGetPropertyType(); }
		}

		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
		{
			add {
				// Captured before adding, so the first-listener hook runs once, when the event
				// goes from no subscribers to one, and only after the subscriber is attached.
				bool isFirstListenerAdded = !IsListenerConnected;

				DoPropertyChangedListenerAdding(value);

				m_PropertyChanged += value;
				if (isFirstListenerAdded) {
					DoFirstPropertyChangedListenerAdded();
				}
			}
			remove {
				DoPropertyChangedListenerRemoving(value);

				m_PropertyChanged -= value;
				// When the removal leaves no subscribers, the last-listener hook runs so derived
				// types can detach their change sources.
				if (m_PropertyChanged == null) {
					DoLastPropertyChangedListenerRemoved();
				}
			}
		}

		public bool IsValid(ITypeDescriptorContext typeContext, IErrorInfo errorInfo)
		{
			return DoIsValid(typeContext, errorInfo);
		}

		public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			return DoValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
		}

		public object GetPromptText(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo)
		{
			object result = null;
			// The derived hook answers first. If it declines, and only when there is a type
			// descriptor context and an owner that implements IPropertyValid, the owner's
			// PromptText state is asked and its output value is returned. Replacement text below
			// follows the same path.
			if (!DoGetPromptText(typeDescriptorContext, cultureInfo, out result) &&
				typeDescriptorContext != null && PropertyOwner is IPropertyValid) {
				((IPropertyValid)PropertyOwner).GetPropertyState(PropertyName, PropertyState.PromptText, out result);
			}
			return result;
		}

		public bool IsPromptText(ITypeDescriptorContext typeDescriptorContext)
		{
			bool result = false;
			if (!DoIsPromptText(typeDescriptorContext, out result) &&
				typeDescriptorContext != null && PropertyOwner is IPropertyValid) {
				object result1 = null;
				// For the Is* queries the owner's return value is the answer, not its output
				// value.
				return ((IPropertyValid)PropertyOwner).GetPropertyState(PropertyName, PropertyState.PromptText, out result1);
			}
			return result;
		}

		public object GetReplacementText(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo)
		{
			object result = null;
			if (!DoGetReplacementText(typeDescriptorContext, cultureInfo, out result) &&
				typeDescriptorContext != null && PropertyOwner is IPropertyValid) {
				((IPropertyValid)PropertyOwner).GetPropertyState(PropertyName, PropertyState.ReplacementText, out result);
			}
			return result;
		}

		public bool IsReplacementText(ITypeDescriptorContext typeDescriptorContext)
		{
			bool result = false;
			if (!DoIsReplacementText(typeDescriptorContext, out result) &&
				typeDescriptorContext != null && PropertyOwner is IPropertyValid) {
				object result1 = null;
				return ((IPropertyValid)PropertyOwner).GetPropertyState(PropertyName, PropertyState.ReplacementText, out result1);
			}
			return result;
		}

		bool IPropertyDefaultValue.IsDefaultValue
		{
			get { return DoGetIsDefaultValue(); }
		}

		protected virtual ICoreObject DoGetCoreObject()
		{
			// Derived types must override this wherever something calls it, such as a
			// WorkedOnObjects override that lists the core object.
			throw new NotImplementedException("DoGetCoreObject() must be implemented by derived types.");
		}

		protected virtual bool DoGetIsDefaultValue()
		{
			// Returns false when there is no base adapter, or when the base adapter does not
			// implement IPropertyDefaultValue.
			IPropertyDefaultValue propertyDefaultValue = m_BaseAdapter as IPropertyDefaultValue;
			return (propertyDefaultValue != null && propertyDefaultValue.IsDefaultValue);
		}

		protected virtual bool DoGetPromptText(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo, out object result)
		{
			result = null;
			return false;
		}

		protected virtual bool DoGetReplacementText(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo, out object result)
		{
			result = null;
			return false;
		}

		protected virtual bool DoIsPromptText(ITypeDescriptorContext typeDescriptorContext, out bool result)
		{
			result = false;
			return false;
		}

		protected virtual bool DoIsReplacementText(ITypeDescriptorContext typeDescriptorContext, out bool result)
		{
			result = false;
			return false;
		}

		protected virtual bool DoCanWrite(object value)
		{
			if (ReadOnly) {
				return false;
			}

			return true;
		}

		protected virtual object DoPreProcessValue(object value, CultureInfo cultureInfo)
		{
			return value;
		}

		protected virtual TypeConverter DoGetTypeConverter()
		{
			if (m_BaseAdapter == null) {
				return null;
			}

			return m_BaseAdapter.TypeConverter;
		}

		protected virtual object DoGetTypeEditor()
		{
			if (m_BaseAdapter == null) {
				return null;
			}

			return m_BaseAdapter.TypeEditor;
		}

		protected virtual bool DoGetReadOnly()
		{
			if (m_BaseAdapter == null) {
				return false;
			}

			return m_BaseAdapter.ReadOnly;
		}

		protected virtual bool DoGetBrowsable()
		{
			if (m_BaseAdapter == null) {
				return true;
			}
			return m_BaseAdapter.Browsable;
		}

		protected virtual bool DoGetEnable()
		{
			if (m_BaseAdapter == null) {
				// Without a base adapter, the enabled state simply mirrors !ReadOnly.
				return !ReadOnly;
			}
			return m_BaseAdapter.Enable;
		}

		protected virtual bool DoValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			// Owners without IPropertyValid skip validation and report Normal.
			IPropertyValid propertyValid = PropertyOwner as IPropertyValid;
			if (propertyValid != null)  {
				ValidationScenario scenario = ValidationScenario.None;
				if (errorInfo != null) {
					// The reason is requested only when there is an errorInfo to receive it.
					scenario |= ValidationScenario.InvalidReasonRequired;
				}

				inputValue = DoPreProcessValue(inputValue, cultureInfo);

				HmiMultiLanguageString theReasonForInvalid;
				ICoreObject coreObject = inputValue as ICoreObject;
				// Core objects are checked in their handle form.
				if (coreObject != null) {
					inputValue = HmiObjectConstants.GetHandleFromCoreObject(coreObject);
				}

				// errorInfo reflects IsValid while the return value comes from CanWrite, so the
				// two can disagree.
				bool valid = propertyValid.IsValid(PropertyName, inputValue, out theReasonForInvalid, scenario);
				if (errorInfo != null) {
					errorInfo.ErrorState = valid ? ErrorState.Normal : ErrorState.Error;
					if (theReasonForInvalid != null) {
						errorInfo.ErrorDescription = theReasonForInvalid.ToString();
					}
				}

				// We have to call CanWrite because it can internally change values of other properties
				// of an object and we want to adjust the user interface by these changes.
				return propertyValid.CanWrite(PropertyName, inputValue, true, out theReasonForInvalid, scenario);
			}
			
			// Without IPropertyValid there is no controlled access to the property and therefore
			// validation is always successful.
			else {
				if (errorInfo != null) {
					errorInfo.ErrorState = ErrorState.Normal;
					errorInfo.ErrorDescription = null;
				}
				return true;
			}
		}

		protected virtual bool DoIsValid(ITypeDescriptorContext typeContext, IErrorInfo errorInfo)
		{
			// Validates the current value with a null culture.
			return DoValidateValue(PropertyValue, typeContext, null, errorInfo);
		}

		protected virtual bool DoGetService(Type serviceType, out object service)
		{
			service = null;
			return false;
		}

		protected virtual void DoPropertyChangedListenerAdding(object listener)
		{
		}

		protected virtual void DoPropertyChangedListenerRemoving(object listener)
		{
		}

		protected virtual void DoFirstPropertyChangedListenerAdded()
		{
		}

		protected virtual void DoLastPropertyChangedListenerRemoved()
		{
		}

		protected bool IsListenerConnected
		{
			get { return m_PropertyChanged != null; }
		}

		/// <summary>
		/// Private backing event. It is null exactly when no listener is attached, which is what
		/// IsListenerConnected reports.
		/// </summary>
		private event EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChanged;

		protected virtual IHmiObject DoGetHmiObject(object sourceObject)
		{
			return HmiObjectHelper.IHmiObjectFromObject(sourceObject);
		}

		protected IPropertyAdapter BaseAdapter
		{
			get { return m_BaseAdapter; }
		}

		protected void FirePropertyChanged(object sender, PropertyAdapterUpdateEventArgs args)
		{
			if (m_PropertyChanged != null) {
				m_PropertyChanged(sender, args);
			}
		}

		protected ICommandProcessor CommandProcessor
		{
			get {
				// Only a non-null result is cached, so a failed load is retried on the next
				// access.
				if (m_CommandProcessor == null) {
					m_CommandProcessor = LoadDlc("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
				}
				return m_CommandProcessor;
			}
		}

		protected IDlc LoadDlc(string serviceId)
		{
			IDlc dlc = null;
			IWorkingContext workingContext = DoGetWorkingContext();
			// Returns null when there is no working context or no DLC manager.
			if (workingContext != null && workingContext.DlcManager != null)	{
				dlc = workingContext.DlcManager.Load(serviceId);
			}

			return dlc;
		}

	}
}
