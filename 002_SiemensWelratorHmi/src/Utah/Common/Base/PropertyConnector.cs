using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Framework;



namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Connect an instance of the type <see cref="Siemens.Simatic.Hmi.Utah.Common.Base.IUITypeAdapter"/> to a
    /// <see cref="System.ComponentModel.PropertyDescriptor"/>.
    /// Forwards value changes in both directions.
    /// The <see cref="PropertyConnector"/> forwards the events of <see cref="System.ComponentModel.PropertyDescriptor"/>.
    /// </summary>
    public sealed class PropertyConnector
    {
        IUITypeAdapter uiTypeAdapter;

        /// <summary>
        /// Handles the dependencies between properties of Utah objects
        /// </summary>
        PropertyDependencyHandler m_DependPropHandler = null;

        static string ObjectNameDebugString = "PropertyConnector";
        static string Trace = ObjectNameDebugString + ".Trace";
        static string TraceDetailedValidState = Trace + ".PropertyValidStateDetails";

        object propertyValue;
        bool validateAndCommitRunning = false;

        IContext hookedContext;
        HmiObjectHandle hookedObjectHandle;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConnector"/>.
        /// </summary>
        /// <param name="uiTypeAdapter">The <see cref="Siemens.Simatic.Hmi.Utah.Common.Base.IUITypeAdapter"/>.</param>
        public PropertyConnector(IUITypeAdapter uiTypeAdapter)
        {
            // The adapter is required. Every member reads through it without checking for null.
            if (uiTypeAdapter == null)
            {
                throw new ArgumentNullException("uiTypeAdapter", "Parameter IUITypeAdapter uiTypeAdapter is null");
            }

            this.uiTypeAdapter = uiTypeAdapter;

            //Create PropertyDependencyHandler if depenedcy model of for given property exists

            IHmiObject hmiObj = HmiObjectHelper.IHmiObjectFromObject(uiTypeAdapter.SelectedObject);
            if (hmiObj != null)
            {
                // A dependency handler exists only for HMI objects whose property has a dependency
                // model. Its change notices are passed on as ObjectChanged.
                m_DependPropHandler = PropertyDependencyHandler.CreateInstance(hmiObj, uiTypeAdapter.PropertyName);
            }

            // The first read happens here, so Value is set before any caller uses it. No events
            // are hooked yet, because there is no subscriber.
            this.ObtainValue();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Obtain new value from the device and set notify listener
        /// </summary>
        public void ObtainValue()
        {
            object valueOnInitialize = propertyValue;

            // Without a descriptor the value is null, and a previously held value counts as a
            // change.
            if (this.UITypeAdapter.PropertyDescriptor == null)
            {
                this.propertyValue = null;
            }
            else
            {
                this.propertyValue = this.UITypeAdapter.PropertyDescriptor.GetValue(this.UITypeAdapter.SelectedObject);
            }

            // Listeners are re-hooked only when the value really changed, with null compared to
            // null counting as unchanged. The old value may have been a handle to a different
            // object, so the old event subscriptions have to move to the new target.
            if ((valueOnInitialize != null) || (propertyValue != null))
            {
                if (valueOnInitialize == null || !valueOnInitialize.Equals(propertyValue))
                {
                    // With no ObjectChanged subscriber, nothing is hooked. Hooking happens later,
                    // when a handler is added.
                    if (this._ObjectChanged != null)
                    {
                        this.UnHookObjectEvents();
                        this.HookObjectEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Get the value of the event
        /// </summary>
        public object Value
        {
            get
            {
                return this.propertyValue;
            }
        }

        /// <summary>
        /// Commits new value,
        /// </summary>
        /// <param name="newValue">The new value for the property</param>
        /// <returns></returns>
        public ValidationAndCommitStatus CommitChanges(object newValue)
        {
            ValidationAndCommitStatus valCommitResult = new ValidationAndCommitStatus();
 
            // This flag blocks reentry. A commit that is already running, for example one raised
            // again by a change notice during the write, returns an empty status and writes
            // nothing.
            if (validateAndCommitRunning || null == uiTypeAdapter?.SelectedObject || null == uiTypeAdapter.GetSelectedObjects())
            {
                return valCommitResult;
            }

            // Every return path after this point must clear the flag. Otherwise every later commit
            // would be refused.
            validateAndCommitRunning = true;

            bool canWriteProperty = CanWriteProperty(newValue, out object invalidReason, out bool suppressRolloutTip, out object convertedValue, false);

            valCommitResult.InvalidReason = invalidReason;
            valCommitResult.SuppressRolloutTip = suppressRolloutTip;
            valCommitResult.CouldWrite = canWriteProperty;

            if (!canWriteProperty)
            {
                validateAndCommitRunning = false;

                return valCommitResult;
            }

            PropertyDescriptor descriptor = uiTypeAdapter?.PropertyDescriptor;
            if (null == descriptor)
            {
                validateAndCommitRunning = false;
                return valCommitResult;
            }

            bool isLongRunning = false;
            LongRunningCommandAttribute longRunningAttribute = descriptor.Attributes[typeof(LongRunningCommandAttribute)] as LongRunningCommandAttribute;
            if (null != longRunningAttribute)
            {
                isLongRunning = longRunningAttribute.IsLongRunning;
            }

            try
            {
                // With a single selection, an unchanged value is not written and no transaction is
                // opened. With several selections the write always happens, because each object
                // may hold a different value.
                if (uiTypeAdapter.GetSelectedObjects().Length > 1 || !object.Equals(convertedValue, this.propertyValue))
                {
                    CommandResult commandResult;

                    if (this.UITypeAdapter.RequiresTransaction)
                    {
                        MultiLanguageString transactionName = null;
                        IList selectedObjects = uiTypeAdapter.GetSelectedObjects();

                        // The write runs inside one transaction over all selected objects, so it
                        // becomes a single undoable step. The transaction name passed here is
                        // null; CommitToProperty builds its own name and returns it in its result.
                        commandResult = this.UITypeAdapter.Context.ExecuteInTransaction(transactionName, selectedObjects, isLongRunning, () => this.CommitToProperty(newValue, ref convertedValue));
                    }
                    else
                    {
                        commandResult = this.CommitToProperty(newValue, ref convertedValue);
                    }

                    if (commandResult.ReturnCode == CommandReturnCodes.Handled)
                    {
                        valCommitResult.ValueCommitted = true;
                    }
                }
            }
            finally
            {
                validateAndCommitRunning = false;

                // The value is read back even when the commit fails or throws, so that Value shows
                // what the object really holds.
                this.ObtainValue();
            }

            return valCommitResult;
        }

        /// <summary>
        /// generates a transaction name considering the number of selected items
        /// e.g. Undo.EditExtProperty, CommonTransactionNames.ResourceType, new object[] { componentListEditProperty.PropertyName });
        /// </summary>
        /// <returns></returns>
        public MultiLanguageString CreateTransactionName()
        {
            MultiLanguageString transactionName = null;
            PropertyDescriptor descriptor = uiTypeAdapter.PropertyDescriptor;
            object[] selObjects = this.UITypeAdapter.GetSelectedObjects();


            if (null != selObjects && selObjects.Length > 0 && null != descriptor)
            {
                IHmiDeviceProxy hmiObj = selObjects[0] as IHmiDeviceProxy;
                string displayName = GetDisplayName(hmiObj, descriptor);
                // With at least one selected object and a descriptor, the undo text names the
                // property, localized for the first object's HMI type when it is a device proxy.
                // Otherwise a generic edit-property text is used.
                transactionName = TransactionNameHelper.CreateTransactionName(selObjects, "Undo.EditExtProperty", new object[] { displayName });
            }
            else
            {
                transactionName = new MultiLanguageString("Undo.EditProperty", CommonTransactionNames.ResourceType);
            }

            return transactionName;
        }

        private string GetDisplayName(IHmiDeviceProxy proxy, PropertyDescriptor pd)
        {
            // NoLocalizedDisplayName makes the descriptor's own display name be used unchanged.
            if (pd.Attributes.Contains(new NoLocalizedDisplayNameAttribute()))
            {
                return pd.DisplayName;
            }

            string displayName;
            if (proxy != null)
            {
                displayName = StringLocalizer.GetPropertyDisplayName(proxy.BaseHmiObject.GetType(), uiTypeAdapter.PropertyName, pd.DisplayName);
            }
            else
            {
                displayName = StringLocalizer.GetPropertyDisplayName(uiTypeAdapter.SelectedType, uiTypeAdapter.PropertyName, pd.DisplayName);
            }

            return displayName;
        }

        private void SetHmiObjectPropertyInternal(object hmiObjectOrComponent, string propertyName, object newValue, ref CommandResult commandResult)
        {
            if (hmiObjectOrComponent == null)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("hmiObjectOrComponent");
                return;
            }
            if (propertyName == null)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("propertyName");
                return;
            }

            if (propertyName.Length == 0)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("poroertyName must not be string.Empty");
                return;
            }

            // Core objects are mapped to their HMI object before the write, so that the
            // IPropertyAccess path can apply.
            if (hmiObjectOrComponent is ICoreObject)
            {
                hmiObjectOrComponent = HmiObjectConstants.GetHmiObjectFromCoreObject((ICoreObject)hmiObjectOrComponent);
            }

            // IPropertyAccess is tried first, and its result is turned into an error with a
            // message. The reflective descriptor is used only for objects that lack
            // IPropertyAccess.
            IPropertyAccess propAccess = hmiObjectOrComponent as IPropertyAccess;
            if (propAccess != null)
            {
                PropertyResults result = propAccess.SetProperty(propertyName, newValue);

                if (result == PropertyResults.Successfull)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Handled;
                    commandResult.ReturnValue = newValue;
                    return;
                }
                else
                {
                    if (result == PropertyResults.PropertyNotExist)
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent.ToString() + "\" does not exist");
                        return;
                    }

                    if (result == PropertyResults.ReadOnly)
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent.ToString() + "\" is read only");
                        return;
                    }

                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = new ArgumentException("While accessing the property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent.ToString() + "\" an error occurred: \"" + result.ToString() + "\"");
                    return;
                }
            }

            PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(hmiObjectOrComponent)[propertyName];
            if (property != null)
            {
                // On the descriptor path, an exception from SetValue is thrown to the caller; it
                // is not turned into an error result.
                property.SetValue(hmiObjectOrComponent, newValue);
                commandResult.ReturnCode = CommandReturnCodes.Handled;
            }
            else
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("The object \"" + hmiObjectOrComponent.ToString() + "\" has no property with the name \"" + propertyName + "\"...");
            }
        }

        #endregion

        #region Private Methodes

        /// <summary>
        /// Gets the <see cref="Siemens.Simatic.Hmi.Utah.Common.Base.IUITypeAdapter"/> with which this instance of the <see cref="PropertyConnector"/>
        /// was constructed with.
        /// </summary>
        [Browsable(false)]
        public IUITypeAdapter UITypeAdapter
        {
            get
            {
                return uiTypeAdapter;
            }
        }
        /// <summary>
        /// Determines whether a source value is compatible with the
        /// type of the property associated with this type adapter.
        /// </summary>
        /// <param name="sourceValue">The new value.</param>
        /// <param name="invalidReason">Reason which type adapter returns. Can be null. If it is not null, this means that the object is a valid object, but it cannot be written ex: <data type>.<property> is not writable</param>
        /// <param name="suppressRolloutTip">Indicates wether the editor should not display any information about the invalid reason after closing the editor.</param>
        /// <param name="convertedValue">The converted value, the value that can be compared with the value of the
        /// selected object or the value of the type.</param>
        /// <param name="noUserInteraction">If <see langword="true"/> then no dialog for user interaction should be presented.
        /// This mean dialog that ask user to overtake ownership. e.x. ESL properties.</param>
        /// <returns> true, if value could be written, else otherwise.</returns>
        private bool CanWriteProperty(object sourceValue, out object invalidReason, out bool suppressRolloutTip, out object convertedValue, bool noUserInteraction)
        {
            return CanWriteProperty(sourceValue, out invalidReason, out suppressRolloutTip, out convertedValue, false, ValidationScenario.None, noUserInteraction);
        }
        /// <summary>Determines whether a source value is compatible with the
        /// type of the property associated with this type adapter.</summary>
        /// <param name="sourceValue">The new value.</param>
        /// <param name="invalidReason">Reason which type adapter returns. Can be null. If it is not null, this means that the object is a valid object, but it cannot be written ex: <data type>.<property> is not writable</param>
        /// <param name="suppressRolloutTip">Indicates wether the editor should not display any information about the invalid reason after closing the editor.</param>
        /// <param name="convertedValue">The converted value, the value that can be compared with the value of the selected object or the value of the type.</param>
        /// <param name="useAdditionalValidationScenario">Specifies if a special validation scenario should be used</param>
        /// <param name="scenario">The special validation scenario</param>
        /// <param name="noUserInteraction">If <see langword="true"/> then no dialog for user interaction should be presented.
        /// This mean dialog that ask user to overtake ownership. e.x. ESL properties.</param>
        /// <returns> true, if value could be written, else otherwise.</returns>
        public bool CanWriteProperty(object sourceValue, out object invalidReason, out bool suppressRolloutTip, out object convertedValue, bool useAdditionalValidationScenario, ValidationScenario scenario, bool noUserInteraction)
        {
            bool bCanWrite = false;
            invalidReason = null;
            convertedValue = null;
            suppressRolloutTip = false;
            // A null source value is never writable. It returns false with no invalid reason.
            if (sourceValue != null)
            {
                bCanWrite = ((uiTypeAdapter != null) && (uiTypeAdapter.TypeConverter != null));
                if (bCanWrite == true)
                {
                    try
                    {
                        HmiMultiLanguageString invalidReasonHMI = null;

                        // Check if it can be converted
                        bCanWrite = PropertyConnector.CanConvertInternal(this.uiTypeAdapter, this.UITypeAdapter.TypeConverter, this.UITypeAdapter.PropertyDescriptor.PropertyType, sourceValue.GetType());

                        // Convert to correct type
                        convertedValue = this.ConvertInternal(this.uiTypeAdapter, sourceValue, out invalidReasonHMI);
                        // An invalid reason from an IHmiTypeConverter marks the value as not
                        // writable even when conversion returned a result.
                        if (invalidReasonHMI != null)
                        {
                            invalidReason = invalidReasonHMI;
                            bCanWrite = false;
                        }

                        // Dont write a value which is the same as the current value
                        // do not check this if it is a multi selection...
                        if ((uiTypeAdapter.GetSelectedObjects().Length > 1) || !object.Equals(convertedValue, this.propertyValue))
                        {
                            // get targetvalue and validate object if target value should be set
                            if (bCanWrite)
                            {
                                object[] convertableObjects = this.uiTypeAdapter.GetSelectedObjects();

                                if (convertableObjects != null)
                                {
                                    string propertyName = this.uiTypeAdapter.PropertyName;
                                    IPropertyValid propValid = null;

                                    for (int i = 0; i < convertableObjects.Length; i++)
                                    {
                                        propValid = HmiObjectHelper.IPropertyValidFromObject(convertableObjects[i]);
                                        if (propValid != null)
                                        {
                                            invalidReasonHMI = null;
                                            // InvalidReasonRequired is always requested, so a
                                            // refusal can be shown. The caller's scenario is
                                            // combined with it only when
                                            // useAdditionalValidationScenario is set.
                                            ValidationScenario valScenario = ValidationScenario.InvalidReasonRequired;
                                            if (useAdditionalValidationScenario)
                                            {
                                                valScenario |= scenario;
                                            }
                                            bCanWrite = propValid.CanWrite(propertyName, convertedValue, noUserInteraction, out invalidReasonHMI, valScenario);

                                            if (bCanWrite == false)
                                            {
                                                if (invalidReasonHMI != null)
                                                {
                                                    // A refusal with this resource id comes from the
                                                    // user declining, so the editor should not show a
                                                    // rollout tip for it.
                                                    if ("DeltaOnlineLoad.FeedbackService.USER_DENIED_".Equals(invalidReasonHMI.ResourceId))
                                                    {
                                                        suppressRolloutTip = true;
                                                    }
                                                    invalidReason = invalidReasonHMI;
                                                }

                                                // The first object that refuses ends the check. Its
                                                // reason is the one reported, and the objects after
                                                // it are not asked.
                                                break;
                                            }
                                        }
                                    }
                                }

                            } // of if (bCanWrite)
                        }
                    }
                    catch (NotSupportedException)
                    {
                        convertedValue = null;
                        bCanWrite = false;
                    }
                    catch (FormatException)
                    {
                        convertedValue = null;
                        bCanWrite = false;
                    }
                    catch (Exception e)
                    {
                        // Conversion and validation failures of any kind mean the value cannot be
                        // written. Stack overflow and out-of-memory are passed on.
                        if (e is StackOverflowException || e is OutOfMemoryException)
                        {
                            throw;
                        }

                        convertedValue = null;
                        bCanWrite = false;
                    }
                }
            }

            return bCanWrite;
        }

        private static bool CanConvertInternal(ITypeDescriptorContext typeDescriptor, TypeConverter typeConverter, Type targetType, Type sourceType)
        {
            // Two null types count as convertible. A single null type does not.
            bool bCanConvert = ((null == targetType) && (null == sourceType));
            if (!bCanConvert && ((null != targetType) && (null != sourceType)))
            {
                // These checks mirror the branch order of ConvertInternal: converter, same type,
                // Image subclass, enum, then conversion through a string.
                bCanConvert = typeConverter.CanConvertFrom(typeDescriptor, sourceType);

                if (!bCanConvert)
                {
                    // Check if the target type is equal to the desired type                
                    bCanConvert = (targetType == sourceType);
                }

                if (!bCanConvert && (targetType == typeof(System.Drawing.Image)))
                {
                    bCanConvert = sourceType.IsSubclassOf(targetType);
                }
                if (!bCanConvert)
                {
                    bCanConvert = sourceType.IsEnum;
                }
                if (!bCanConvert)
                {
                    // Any converter that accepts strings accepts every source type here, because
                    // ConvertInternal falls back to ToString.
                    bCanConvert = typeConverter.CanConvertFrom(typeDescriptor, typeof(String));
                }
            }
            return bCanConvert;
        }

        /// <summary>
        /// Converts a new value of type that matches that of the source property to a target type.
        /// </summary>
        private object ConvertInternal(ITypeDescriptorContext typeDescriptor, object sourceValue, out HmiMultiLanguageString invalidReason)
        {
            object result = null;
            invalidReason = null;
            if ((null != typeDescriptor) && (null != sourceValue))
            {
                Type sourceType = sourceValue.GetType();
                TypeConverter typeConverter = this.uiTypeAdapter.TypeConverter;
                Type targetType = this.uiTypeAdapter.PropertyDescriptor.PropertyType;

                if (null != typeConverter)
                {
                    if (typeConverter.CanConvertFrom(typeDescriptor, sourceType))
                    {
                        if (typeConverter is IHmiTypeConverter)
                        {
                            // An IHmiTypeConverter can report why the value is invalid as well as
                            // converting it. The current culture is used for this direct path.
                            result = ((IHmiTypeConverter)typeConverter).ConvertFrom(typeDescriptor, System.Globalization.CultureInfo.CurrentCulture, sourceValue, out invalidReason);
                        }
                        else
                        {
                            result = typeConverter.ConvertFrom(typeDescriptor, System.Globalization.CultureInfo.CurrentCulture, sourceValue);
                        }
                    }
                    else if (targetType == sourceType)
                    {
                        result = sourceValue;
                    }
                    else if ((targetType == typeof(System.Drawing.Image)) && (sourceType.IsSubclassOf(targetType)))
                    {
                        result = sourceValue;
                    }
                    else if ((null != sourceValue) && (sourceType.IsEnum))
                    {
                        try
                        {
                            // An enum source is converted to the target type, for example to its
                            // underlying integer. A failed cast becomes NotSupportedException,
                            // which CanWriteProperty treats as not writable.
                            result = Convert.ChangeType(sourceValue, targetType);
                        }
                        catch (InvalidCastException)
                        {
                            result = null;
                            throw new NotSupportedException();
                        }
                    }
                    else if ((null != sourceValue) && (typeConverter.CanConvertFrom(typeDescriptor, typeof(String))))
                    {
                        // last try: convert the value to a string and then convert the string 
                        // to the target type
                        string sourceString = sourceValue.ToString();
                        try
                        {
                            if (typeConverter is IHmiTypeConverter)
                            {
                                // The string fallback passes a null culture, unlike the direct
                                // path.
                                result = ((IHmiTypeConverter)typeConverter).ConvertFrom(typeDescriptor, null, sourceString, out invalidReason);
                            }
                            else
                            {
                                result = typeConverter.ConvertFrom(typeDescriptor, null, sourceString);
                            }
                        }
                        catch (FormatException)
                        {
                            throw new NotSupportedException();
                        }
                        catch (Exception e)
                        {
                            // Every other failure is rethrown as NotSupportedException, so callers
                            // only need to catch that one type.
                            if (e is NotSupportedException || e is StackOverflowException || e is OutOfMemoryException)
                            {
                                throw;
                            }
                            else
                            {
                                throw new NotSupportedException();
                            }
                        }
                    }
                }
                else
                {
                    // Without a type converter, no conversion is attempted, and the value is
                    // rejected.
                    throw new NotSupportedException();
                }
            }

            return result;
        }

        /// <summary>
        /// Check if the property descriptor is mergeable, if so check that all descriptors have the same attribute.
        /// </summary>
        /// <param name="propertyDescriptors">The input precondition property descriptors.</param>
        /// <returns><see langword="true"/>, if it is possible to merge the property values of the set of property descriptors, <see langword="false"/> otherwise.</returns>
        private static bool IsMergableProperty(PropertyDescriptor[] propertyDescriptors)
        {
            bool isMergable = false;
            // A null or empty array counts as not mergeable.
            if ((null != propertyDescriptors) && (0 < propertyDescriptors.Length))
            {
                isMergable = true;
                Type compareAttributeType = null;
                for (int i = 0; i < propertyDescriptors.Length; i++)
                {
                    if (null != propertyDescriptors[i])
                    {
                        // the property itself has to be mergeable...
                        MergablePropertyAttribute gridItemMergableAttr = propertyDescriptors[i].Attributes[typeof(MergablePropertyAttribute)] as MergablePropertyAttribute;
                        if ((null != gridItemMergableAttr) && (gridItemMergableAttr.AllowMerge == false))
                        {
                            isMergable = false;
                            break;
                        }

                        // The first non-null descriptor sets the property type; all the others
                        // must match it exactly. A null descriptor makes the set not mergeable.
                        if (null == compareAttributeType)
                        {
                            compareAttributeType = propertyDescriptors[i].PropertyType;
                        }
                        else
                        {
                            // ... and the types of the selected objects have to be identical
                            if (propertyDescriptors[i].PropertyType != compareAttributeType)
                            {
                                isMergable = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        isMergable = false;
                        break;
                    }
                }
            }
            return isMergable;
        }

        /// <summary>
        /// Return true if given object should be validated when uiTypeAdapter is read only to.		
        /// </summary>
        /// <param name="objectToCheck">The object which have to be checked.</param>
        /// <param name="propertyDescriptor">The propertydesciptor for the object.</param>
        /// <returns>True if given object should be validated when uiTypeAdapter is read only to.</returns>
        public static bool ShouldValidateReadOnlyProperty(object objectToCheck, PropertyDescriptor propertyDescriptor)
        {
            if ((null == propertyDescriptor) || (null == objectToCheck))
            {
                return false;
            }
            IPropertyValid propValid = HmiObjectHelper.IPropertyValidFromObject(objectToCheck);
            if (null == propValid)
            {
                return false;
            }
            return propValid.ValidateReadOnlyProperty(propertyDescriptor.Name);
        }
        /// <summary>
        /// Determines whether a state for a property of a selected object is already set.
        /// </summary>
        /// <param name="state">Determines which state has to be checked.</param>
        /// <param name="uiTypeAdapter">The IUITypeAdapter object that handle single as well as multi selection states.</param>
        /// <param name="stateParameter">If the state has param for the state. e.x. invalid has a message</param>
        /// <returns><see langword="true"/>, if the given state has property state, <see langword="false"/> otherwise.</returns>
        public static BoolOrUndefined GetState(PropertyState state, IUITypeAdapter uiTypeAdapter, out object stateParameter)
        {
            stateParameter = null;
            BoolOrUndefined bRetVal = BoolOrUndefined.False;
            // For Disabled, the default result is True, so a missing adapter or object reads as
            // disabled. For every other state the default is False.
            if (PropertyState.Disabled == state)
            {
                bRetVal = BoolOrUndefined.True;
            }
            if (null == uiTypeAdapter || null == uiTypeAdapter.SelectedObject)
            {
                return bRetVal;
            }

            // The primary selected object sets the reference state. Each other object is compared
            // with it, and any difference gives Undefined.
            BoolOrUndefined bState = GetState(state, uiTypeAdapter.SelectedObject, uiTypeAdapter.PropertyDescriptor, out stateParameter) ? BoolOrUndefined.True : BoolOrUndefined.False;
            if ((null != uiTypeAdapter.GetSelectedObjects()) && (1 < uiTypeAdapter.GetSelectedObjects().Length))
            {
                object[] selectedObjects = uiTypeAdapter.GetSelectedObjects();

                PropertyDescriptor[] propertyDescriptors = uiTypeAdapter.GetPropertyDescriptors();
                if (state == PropertyState.ReadOnly)
                {
                    if (!IsMergableProperty(propertyDescriptors))
                    {
                        // With several selections, a property that cannot be merged is always
                        // shown as read-only.
                        return BoolOrUndefined.True; //returns already read only on non mergeable properties
                    }
                }

                // Objects and descriptors are paired by index. A count mismatch returns the
                // default, not the reference state.
                if (selectedObjects.Length == propertyDescriptors.Length)
                {
                    for (int i = 0; i < selectedObjects.Length; i++)
                    {
                        if (uiTypeAdapter.SelectedObject != selectedObjects[i])
                        {
                            BoolOrUndefined bTempState;
                            object stateParameterTemp = null;
                            bTempState = GetState(state, selectedObjects[i], propertyDescriptors[i], out stateParameterTemp) ? BoolOrUndefined.True : BoolOrUndefined.False;
                            // The state parameter, such as an invalid message, is kept from the
                            // first object that supplies one.
                            if (null == stateParameter)
                            {
                                stateParameter = stateParameterTemp;
                            }

                            if (bState != bTempState)
                            {
                                bState = BoolOrUndefined.Undefined;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    return bRetVal;
                }
            }
            return bState;
        }

        /// <summary>
        /// Determines whether a state for a property of selected object is already set.
        /// </summary>
        /// <param name="state">Determines which state has to be checked.</param>
        /// <param name="objectToCheck">The object which hold the property.</param>
        /// <param name="propertyDescriptor">The property descriptor for the property.</param>
        /// <param name="stateParameter">If the state has param for the state. e.x. invalid has a message</param>
        /// <returns><see langword="true"/>, if the given state has property state, <see langword="false"/> otherwise.</returns>
        public static bool GetState(PropertyState state, object objectToCheck, PropertyDescriptor propertyDescriptor, out object stateParameter)
        {
            bool bRetVal = false;
            // For Disabled, a missing object, descriptor or name gives true. Once an object is
            // present without IPropertyValid, the result is false.
            if (PropertyState.Disabled == state)
            {
                bRetVal = true;
            }
            stateParameter = null;
            if ((null != objectToCheck) && (null != propertyDescriptor) && (!String.IsNullOrEmpty(propertyDescriptor.Name)))
            {
                // A descriptor that is read-only or hidden from browsing always reports ReadOnly,
                // without asking the object.
                if ((PropertyState.ReadOnly == state) && (true == propertyDescriptor.IsReadOnly))
                {
                    return true;
                }
                // #107
                if ((PropertyState.ReadOnly == state) && (false == propertyDescriptor.IsBrowsable))
                {
                    return true;
                }
                // A property without a converter cannot take edited input, so it is reported as
                // invalid.
                if ((PropertyState.Invalid == state) && (null == propertyDescriptor.Converter))
                {
                    return true;
                }
                IPropertyValid propValid = HmiObjectHelper.IPropertyValidFromObject(objectToCheck);
                if (null != propValid)
                {
                    bRetVal = propValid.GetPropertyState(propertyDescriptor.Name, state, out stateParameter);
                }
                else
                {
                    if (PropertyState.Disabled == state)
                    {
                        bRetVal = false;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts the object data by using the <see cref="TypeConverter"/> of the property.
        /// </summary>
        /// <param name="propertyValueSource">The input object value.</param>
        /// <param name="uiTypeAdapter">The IUITypeAdapter object that handle single as well as multi selection states.</param>
        /// <returns>The converted value</returns>
        public static String ObjectDataToString(object propertyValueSource, IUITypeAdapter uiTypeAdapter)
        {
            String propertyValueConverted = null;
            if (null != propertyValueSource && null != uiTypeAdapter && null != uiTypeAdapter.TypeConverter)
            {
                try
                {
                    propertyValueConverted = uiTypeAdapter.TypeConverter.ConvertToString(uiTypeAdapter, System.Globalization.CultureInfo.CurrentCulture, propertyValueSource);
                    // A converter that returns null falls back to ToString. Any conversion
                    // failure, or a null input, gives an empty string, never null.
                    if (null == propertyValueConverted)
                    {
                        propertyValueConverted = propertyValueSource.ToString();
                    }
                }
                catch (NotSupportedException)
                {
                    propertyValueConverted = null;
                }
                catch (Exception e)
                {
                    if (e is StackOverflowException || e is OutOfMemoryException)
                    {
                        throw;
                    }

                    propertyValueConverted = null;
                }
            }
            if (null == propertyValueConverted)
            {
                return String.Empty;
            }
            return propertyValueConverted;
        }

        public static Array ObsoleteGetAllowedEnumValues(ITypeDescriptorContext context, object editedValue, bool suppressValidation)
        {
            if (null == context)
            {
                throw new ArgumentNullException("context", "Parameter ITypeDescriptorContext context is null");
            }

            PropertyDescriptor descriptor = context.PropertyDescriptor;

            if (null == descriptor)
            {
                return null;
            }

            IPropertyValid propValid = HmiObjectHelper.IPropertyValidFromObject(context.Instance);

            List<object> validValues = new List<object>();

            RangeAttribute ra = descriptor.Attributes[typeof(RangeAttribute)] as RangeAttribute;

            Array allEnumValues;

            // A RangeAttribute limits the choices. Without one, all values of the enum type are
            // used, taken from the edited value's type first and from the descriptor otherwise.
            if (null != ra)
            {
                allEnumValues = ra.GetValidObjects();
            }
            else
            {
                allEnumValues = Enum.GetValues(GetDataType(context, editedValue));
            }

            // When validation is suppressed, or the object cannot validate, every candidate value
            // is returned, unfiltered.
            if (true == suppressValidation || null == propValid)
            {
                return allEnumValues;
            }

            for (int i = 0; i < allEnumValues.Length; i++)
            {
                object value = allEnumValues.GetValue(i);

                //maybe this value is already the current value
                if (propValid.IsValid(context.PropertyDescriptor.Name, value))
                {
                    validValues.Add(value);
                }
            }

            return validValues.ToArray();
        }

        public static Type GetDataType(ITypeDescriptorContext context, object editedValue)
        {
            if (null != editedValue)
            {
                return editedValue.GetType();
            }
            if (null == context)
            {
                throw new ArgumentNullException("context", "Parameter ITypeDescriptorContext context is null");
            }
            return context.PropertyDescriptor.PropertyType;
        }

        /// <summary>
        /// Returns an array of valid values for the associated enum property of an object.
        /// </summary>
        /// <param name="typeAdapter">The type descriptor to use.</param>
        public static Array GetAllowedEnumValues(ITypeDescriptorContext typeAdapter)
        {
            if (null == typeAdapter)
            {
                throw new ArgumentNullException("typeAdapter");
            }
            IHmiObjectInfo hmiObjectInfo = typeAdapter.GetService(typeof(IHmiObjectInfo)) as IHmiObjectInfo;
            if (null != hmiObjectInfo)
            {
                // Only the object-info service decides which values are allowed. Without that
                // service the result is null, and callers fall back to other sources.
                return hmiObjectInfo.GetEnumValues(typeAdapter.PropertyDescriptor.Name);
            }
            return null;
        }

        public static IList<string> GetAllowedEnumValuesLocalized(ITypeDescriptorContext typeAdapter)
        {
            if (null == typeAdapter)
            {
                throw new ArgumentNullException("typeAdapter");
            }
            Array allEnumValuesAsneededByProperty = GetAllowedEnumValues(typeAdapter);

            // Null is returned for an empty list as well as a missing one.
            if (null == allEnumValuesAsneededByProperty || allEnumValuesAsneededByProperty.Length == 0)
            {
                return null;
            }

            IList<string> intlstEnumValuesLocalized = new List<string>(allEnumValuesAsneededByProperty.Length);

            Type enumType = typeAdapter.PropertyDescriptor.PropertyType;

            if (enumType.IsEnum)
            {
                foreach (Object value in allEnumValuesAsneededByProperty)
                {
                    string name = Enum.GetName(enumType, value);
                    string localizedValue = UtahResourceManagerHelper.GetEnumString(typeAdapter, enumType, name, null);
                    if (null == localizedValue)
                    {
                        // One missing localized name makes the whole list null, rather than
                        // returning a partial list.
                        return null;
                    }

                    intlstEnumValuesLocalized.Add(localizedValue);
                }
            } else 
            {
                foreach (Object value in allEnumValuesAsneededByProperty)
                {
                    // For a non-enum property, each value's ToString is used as its display text.
                    intlstEnumValuesLocalized.Add(value.ToString());
                }
            }
            return intlstEnumValuesLocalized;
        }

        /// <summary>
        /// Determines whether the values of an enum property should be displayed in a listbox instead of an dropdown listbox.
        /// </summary>
        /// <param name="typeAdapter">The type descriptor to use.</param>
        public static bool DisplayIntellisenseForEnums(ITypeDescriptorContext typeAdapter)
        {
            if (null == typeAdapter)
            {
                throw new ArgumentNullException("typeAdapter");
            }
            IHmiObjectInfo hmiObjectInfo = typeAdapter.GetService(typeof(IHmiObjectInfo)) as IHmiObjectInfo;
            return null != hmiObjectInfo && null != typeAdapter.PropertyDescriptor
                    && hmiObjectInfo.DisplayIntellisenseForEnums(typeAdapter.PropertyDescriptor.Name);
        }

        /// <summary>
        /// Returns the next valid enum value.
        /// </summary>
        /// <param name="incrementCount">Describes the direction. A Value &gt; 0 describes a forward direction,
        /// a Value &lt; 0 describes a backward direction.</param>
        /// <param name="suppressValidation">Determines whether the enum values should be validated.</param>
        public object NextEnumValue(int incrementCount, bool suppressValidation)
        {
            // A step of zero, or no selected object, gives no next value.
            if (incrementCount == 0 || this.uiTypeAdapter == null || this.uiTypeAdapter.SelectedObject == null)
            {
                return null;
            }

            Array enumValues = GetAllowedEnumValues(this.uiTypeAdapter);

            if (null == enumValues)
            {
                // The fallback source is used only when the current value is an enum, since the
                // fallback reads the enum type from the value itself.
                if (null == propertyValue || !propertyValue.GetType().IsEnum)
                {
                    return null;
                }
                enumValues = ObsoleteGetAllowedEnumValues(
                    this.uiTypeAdapter,
                    propertyValue,
                    suppressValidation);
            }

            Object retVal = null;
            // With fewer than two values there is nothing to step to. A current value that is not
            // in the list also gives null.
            if (null != enumValues && 1 < enumValues.Length)
            {
                if ((this.uiTypeAdapter.GetService(typeof(IHmiObjectInfo)) as IHmiObjectInfo)?.DisplayEnumSorted(this.uiTypeAdapter.PropertyName) == true)
                {
                    // The values are sorted first, so stepping follows the displayed order.
                    Array.Sort(enumValues, new PropertyComparer(this.uiTypeAdapter));
                }
                for (int i = 0; i < enumValues.Length; i++)
                {
                    if (enumValues.GetValue(i).Equals(this.propertyValue))
                    {
                        int nextEnumIndex = i + incrementCount;

                        // A step past either end clamps to the first or last value. Stepping past
                        // an end from the value already there gives null, not a wrap-around. For
                        // example, with four values, index 1 and a step of -3 give index 0; index
                        // 0 and a step of -1 give null.
                        if (0 > nextEnumIndex)
                        {
                            if (i == 0)
                            {
                                break;
                            }
                            else
                            {
                                retVal = enumValues.GetValue(0);
                                break;
                            }
                        }
                        if (nextEnumIndex >= enumValues.Length)
                        {
                            if (i == enumValues.Length - 1)
                            {
                                break;
                            }
                            else
                            {
                                retVal = enumValues.GetValue(enumValues.Length - 1);
                                break;
                            }
                        }
                        retVal = enumValues.GetValue(nextEnumIndex);
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Provides the user input constraints of the HmiObject
        /// </summary>
        public UiInputConstraints GetUserInputConstraints()
        {
            UiInputConstraints uiInputConstraints = null;
            if ((null != this.UITypeAdapter.GetSelectedObjects()) && (0 < this.UITypeAdapter.GetSelectedObjects().Length))
            {
                object[] selectedObjects = this.UITypeAdapter.GetSelectedObjects();
                IPropertyValid propValid = null;
                for (int i = 0; i < selectedObjects.Length; i++)
                {
                    propValid = HmiObjectHelper.IPropertyValidFromObject(selectedObjects[i]);
                    if (null != propValid)
                    {
                        IUserInputConstraints constraints = propValid.GetUserInputConstraints(this.UITypeAdapter.PropertyName);
                        if (null != constraints)
                        {
                            // The first constraint found creates the result, and later ones are
                            // added to it. Objects without constraints are skipped, and with none
                            // at all the result is null.
                            if (null == uiInputConstraints)
                            {
                                uiInputConstraints = new UiInputConstraints(constraints);
                            }
                            else
                            {
                                uiInputConstraints.AddConstraint(constraints);
                            }
                        }
                    }
                }
            }
            return uiInputConstraints;
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public IContext Context
        {
            get
            {
                if (this.UITypeAdapter == null)
                {
                    return null;
                }

                IContext context = this.UITypeAdapter.GetService(typeof(IContext)) as IContext;
                // A manager context is treated like no context, and the fallback below is used.
                if (context == null || context.IsManagerContext)
                {
                    // Context is fitted to the selected device object.
                    // If no proper context was found at this point this must mean we
                    // are editing the settings for a device object in the device configuration.
                    // In this case the device object must be retrieved in 'another way' to
                    // be able to get the correct context.
                    IComponent component = this.UITypeAdapter.Instance as IComponent;
                    if (component != null)
                    {
                        IUtahSite site = component.Site as IUtahSite;
                        if (site != null)
                        {
                            // The context is taken from the HMI object behind the component's
                            // site. If this fails, the context from GetService, which may be null
                            // or a manager context, is returned.
                            context = site.HmiObject.Context;
                        }
                    }
                }

                return context;
            }
        }

        /// <summary>
        /// Hook object events of the referenced <see cref="Siemens.Simatic.Hmi.Utah.Device.HmiObjectHandle"/> in the current context.
        /// </summary>
        private void HookObjectEvents()
        {
            if (this.Context == null)
            {
                return;
            }

            HmiObjectHandle objectHandle = null;

            if (propertyValue is HmiObjectHandle)
            {
                objectHandle = (HmiObjectHandle)propertyValue;
            }
            else
            {
                if (this.UITypeAdapter.PropertyDescriptor != null)
                {
                    // With HandleAs(HmiObjectHandle), the displayed value is not the handle
                    // itself. The raw property value is read instead to find the object to listen
                    // to.
                    if (this.HandleAsHandle())
                    {
                        IPropertyAccessRaw propAccessRaw = HmiObjectHelper.IHmiObjectFromObject(this.UITypeAdapter.SelectedObject) as IPropertyAccessRaw;
                        if (propAccessRaw != null)
                        {
                            PropertyResults results;
                            object objectAsReference = propAccessRaw.GetProperty(this.UITypeAdapter.PropertyDescriptor.Name, out results);

                            if (results == PropertyResults.Successfull)
                            {
                                objectHandle = objectAsReference as HmiObjectHandle;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // A converter may turn the displayed value into a handle. Any failure
                            // during this only means that no object events are followed.
                            if (this.UITypeAdapter.PropertyDescriptor.Converter.CanConvertTo(this.UITypeAdapter, typeof(HmiObjectHandle)))
                            {
                                objectHandle = this.UITypeAdapter.PropertyDescriptor.Converter.ConvertTo(this.UITypeAdapter, null, this.propertyValue, typeof(HmiObjectHandle)) as HmiObjectHandle;
                            }
                        }
                        catch (Exception)
                        {
                            objectHandle = null;
                        }
                    }
                }
            }

            // Null, empty and deleted handles are not hooked. The handle and its context are
            // stored so that unhooking can target the same pair.
            if (!(HmiObjectHandle.IsNullOrEmpty(objectHandle) || objectHandle.IsDeleted))
            {
                this.hookedObjectHandle = objectHandle;
                this.hookedContext = this.Context;

                this.hookedObjectHandle.AddEventListener(this.Context, "ObjectChangedEvent", new ObjectChangedEventHandler(OnObjectChanged));
                this.hookedObjectHandle.AddEventListener(this.Context, "ObjectRenamedEvent", new ObjectRenamedEventHandler(OnObjectRenamed));
                this.hookedObjectHandle.AddEventListener(this.Context, "ObjectDeletedEvent", new HmiObjectEventHandler(OnObjectDeleted));
            }

            //Add dependency handling
            if (m_DependPropHandler != null)
            {
                // This pairs with the -= in UnHookObjectEvents. ObtainValue always calls unhook
                // before hook, so the dependency handler holds at most one subscription.
                m_DependPropHandler.PropertyChanged += new EventHandler(DependPropAdapterPropertyChanged);
            }

        }



        event EventHandler _ObjectChanged;
        /// <summary>
        /// Notes the changes of the value
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add
            {
                // Adding the same delegate a second time does nothing. Adding a different delegate
                // throws, so there is only ever one subscriber, and one set of hooks to undo.
                if (this._ObjectChanged == value)
                {
                    return;
                }
                if (this._ObjectChanged != null)
                {
                    throw new System.InvalidOperationException("Registration is only possible once.");
                }
                // Events are hooked before the handler is stored. Notices are forwarded only while
                // _ObjectChanged is set.
                this.HookObjectEvents();

                IHmiObjectEvents hmiObjectEvents = GetHmiObjectEvents();
                if (null != hmiObjectEvents)
                {
                    hmiObjectEvents.ObjectChangedEvent += OnSelectedObjectChanged;
                }

                this._ObjectChanged += value;
            }
            remove
            {
                // The handler is removed first, so no notice raised while unhooking reaches it.
                this._ObjectChanged -= value;

                IHmiObjectEvents hmiObjectEvents = GetHmiObjectEvents();
                if (null != hmiObjectEvents)
                {
                    hmiObjectEvents.ObjectChangedEvent -= OnSelectedObjectChanged;
                }

                this.UnHookObjectEvents();
            }
        }

        private IHmiObjectEvents GetHmiObjectEvents()
        {
            IHmiObject obj = HmiObjectHelper.IHmiObjectFromObject(uiTypeAdapter.SelectedObject);

            if (null == obj)
            {
                return null;
            }

            return HmiObjectHelper.IHmiObjectEventsFromIHmiObject(obj);
        }

        /// <summary>
        /// Update the value, if it is allowed to do so
        /// </summary>
        private void OnSelectedObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Only notices about this connector's own property trigger a re-read.
            if (e.PropertyName == this.UITypeAdapter.PropertyName)
            {
                this.ObtainValue();
            }
        }



        /// <summary>
        /// Indicates whether the property should be handled as <see cref="HmiObjectHandle"/>.
        /// </summary>
        private bool HandleAsHandle()
        {
            if (this.UITypeAdapter != null && this.UITypeAdapter.PropertyDescriptor != null)
            {
                HandleAsAttribute handleAsAttribute = this.UITypeAdapter.PropertyDescriptor.Attributes[typeof(HandleAsAttribute)] as HandleAsAttribute;
                if (handleAsAttribute != null && handleAsAttribute.Type.Equals(typeof(HmiObjectHandle)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deregister from object changed, object deleted and object renamed events of an object.
        /// </summary>
        private void UnHookObjectEvents()
        {
            // Only a live, non-empty handle is unhooked. The removal uses the context that was
            // stored at hook time, because Context may resolve differently now.
            if (this.hookedContext != null && !(HmiObjectHandle.IsNullOrEmpty(this.hookedObjectHandle) || hookedObjectHandle.IsDeleted))
            {
                this.hookedObjectHandle.RemoveEventListener(this.hookedContext, "ObjectChangedEvent", new ObjectChangedEventHandler(OnObjectChanged));
                this.hookedObjectHandle.RemoveEventListener(this.hookedContext, "ObjectRenamedEvent", new ObjectRenamedEventHandler(OnObjectRenamed));
                this.hookedObjectHandle.RemoveEventListener(this.hookedContext, "ObjectDeletedEvent", new HmiObjectEventHandler(OnObjectDeleted));

                this.hookedObjectHandle = HmiObjectHandle.Empty;
                this.hookedContext = null;
            }

            // Wenn eine Abhängikeit zwischen Properties (DependModel) existiert,
            // wird der Eventhandler für die Propertiesänderung deregistriert.
            if (this.m_DependPropHandler != null)
            {
                m_DependPropHandler.PropertyChanged -= new EventHandler(DependPropAdapterPropertyChanged);
            }
        }

        /// <summary>
        /// Indicates whether a dependent property has changed.
        /// </summary>
        private void DependPropAdapterPropertyChanged(object sender, EventArgs args)
        {
            if (this._ObjectChanged != null)
            {
                this._ObjectChanged(this, args);
            }
        }

        /// <summary>
        /// Indicates whether the object name has changed.
        /// </summary>
        private void OnObjectRenamed(object sender, ObjectRenamedEventArgs args)
        {
            if (this._ObjectChanged != null)
            {
                this._ObjectChanged(this, args);
            }
        }

        /// <summary>
        /// Indicates whether the object has changed.
        /// </summary>
        private void OnObjectChanged(object sender, ObjectChangedEventArgs args)
        {
            if (this._ObjectChanged != null)
            {
                this._ObjectChanged(this, args);
            }
        }

        /// <summary>
        /// Indicates whether the object has been deleted.
        /// </summary>
        private void OnObjectDeleted(object sender, HmiObjectEventArgs args)
        {
            if (this._ObjectChanged != null)
            {
                this._ObjectChanged(this, args);
            }
        }

        private CommandResult CommitToProperty(object newValue, ref object convertedValue)
        {
            // This is decided once, from the value converted for the first selected object, before
            // the loop changes the adapter's selection.
            bool bDoConversion = DoConversionForEachObject(convertedValue);

            PropertyDescriptor[] pdArray = this.UITypeAdapter.GetPropertyDescriptors();
            object[] selectedObjects = this.UITypeAdapter.GetSelectedObjects();
            // Descriptors and objects are paired by index. A count mismatch stops the write before
            // any object is touched.
            if (pdArray == null || selectedObjects == null || pdArray.Length != selectedObjects.Length)
            {
                return new CommandResult(CommandReturnCodes.Error, null);
            }

            IHmiAutoMarkTrackerService tracker = Context.GetService(typeof(IHmiAutoMarkTrackerService)) as IHmiAutoMarkTrackerService;
            // Only objects that are IHmiObject are tracked. The tracking must be active before the
            // first write, so that every change the writes cause is recorded.
            List<IHmiObject> writableObjectList = selectedObjects.OfType<IHmiObject>().ToList();
            if (tracker != null)
            {
                tracker.ActivateTracking(writableObjectList.Cast<object>().ToList());
            }

            for (int i = 0; i < selectedObjects.GetLength(0); i++)
            {
                object selObject = selectedObjects[i];
                // Null or disposed entries are skipped without error, so the remaining objects are
                // still written.
                if (!IsSelectedObjectNotValid(selObject))
                {
                    if (bDoConversion)
                    {
                        ConvertAndWriteProperty(newValue, selObject, ref convertedValue);
                    }
                    CommandResult result = new CommandResult();
                    // The result of each single write is not checked. The command as a whole
                    // reports Ok once the loop finishes.
                    SetHmiObjectPropertyInternal(selObject, this.UITypeAdapter.PropertyName, convertedValue, ref result);
                }
            }

            // StopTracking is called after all the writes. Changed objects are attached to the
            // return value only when there are any; otherwise only the transaction name is
            // returned.
            List<object> changedObjects = tracker != null ? tracker.StopTracking() : null;
            MultiLanguageString ts = CreateTransactionName();

            if ((null != changedObjects) && (changedObjects.Count > 0))
                return new CommandResult(CommandReturnCodes.Handled, new TransactionCommandReturnValueWithChangedObjects(ts, changedObjects));

            return new CommandResult(CommandReturnCodes.Handled, ts);
        }

        private bool DoConversionForEachObject(object convertedValue)
        {
            bool bDoConversion = false;
            if ((uiTypeAdapter.GetSelectedObjects().Length > 1) && (convertedValue is HmiObjectHandle))
            {
                // Several objects are selected and the value is a handle. A handle whose type is
                // not reusable is converted again for each object, so each object gets its own
                // target. A reusable type keeps the single converted value.
                bDoConversion = !HmiObjectConstants.IsReusableHmiType(((HmiObjectHandle)convertedValue).HmiType);
            }
            return bDoConversion;
        }

        private static bool IsSelectedObjectNotValid(object selObject)
        {
            if (selObject == null)
            {
                return true;
            }
            IIsDisposed isDisposed = selObject as IIsDisposed;
            if (isDisposed != null && isDisposed.IsDisposed)
            {
                return true;
            }
            return false;
        }

        private void ConvertAndWriteProperty(object newValue, object selObject, ref object convertedValue)
        {
            object oldSelObjOfAdapter = this.UITypeAdapter.SelectedObject;
            try
            {
                this.UITypeAdapter.SelectedObject = selObject;
                bool valueChanged;
                object convValue;
                // The adapter's selected object is switched to this one, so the check and the
                // conversion run against it. A converted value is taken even when the write check
                // fails, as long as it is not null. The suppress-rollout-tip result is not used
                // here.
                if (this.CanWriteProperty(newValue, out object invalidReason, out valueChanged, out convValue, false) || convValue != null)
                {
                    convertedValue = convValue;
                }
            }
            finally
            {
                // The adapter's original selected object is restored in a finally block, so a
                // thrown conversion cannot leave the adapter pointing at the last object.
                this.UITypeAdapter.SelectedObject = oldSelObjOfAdapter;
            }
        }
        #endregion

    }
}
