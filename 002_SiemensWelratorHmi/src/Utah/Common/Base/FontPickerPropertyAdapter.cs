namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Globalization;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Events;
    using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;

    /// <summary>
    /// This class describes a adapter for a <a href="http://msdn2.microsoft.com/en-us/library/system.drawing.font.aspx>Font</a> property.
    /// This adapter implements the <see cref="ISelectedSolutionListener"/> interface.
    /// </summary>
    public class FontPickerPropertyAdapter : PropertyAdapterBase, ISelectedSolutionListener
    {
        #region Private fields

        /// <summary>
        /// Holds null when the adapter edits a Font property on its own; DoGetPropertyOwner then
        /// reports the adapter itself as owner.
        /// </summary>
        private object m_PropertyOwner = null;
        /// <summary>
        /// The edited value is always kept as a string, never null; DoSetPropertyValue ignores null
        /// input, so it only changes to non-null strings.
        /// </summary>
        private string m_CurrentValue = string.Empty;
        private bool m_ReadOnly = false;
        private bool m_Enabled = true;
        private bool m_Visible = true;

        /// <summary>
        /// Never null after construction, so GetFontList and DoSetPropertyValue can use it without
        /// a check.
        /// </summary>
        private TypeConverter m_TypeConverter = null;
        private IServiceProvider m_ServiceProvider;
        private FontPickerSolutionProvider m_FontPickerSolutionProvider;

        #endregion Private fields

        #region Construction

        /// <summary>
        /// Creates a new <see cref="FontPickerPropertyAdapter"/>.
        /// </summary>
        /// <param name="serviceProvider">To get the used context.</param>
        /// <param name="propertyOwner">For property <a href="http://msdn2.microsoft.com/en-us/library/system.drawing.font.aspx>Font</a> the property owner is Null,
        /// otherwise the IHmiObjectReferences.</param>
        /// <param name="propertyName">a string containing the underlying property identifier</param>
        /// <param name="tc">Type converter for this property</param>
        public FontPickerPropertyAdapter(IServiceProvider serviceProvider, object propertyOwner, string propertyName, TypeConverter tc)
            : base(propertyName)
        {
            // The converter is checked before the service provider, so when both are null the
            // reported parameter is "tc".
            if (tc == null)
            {
                throw new ArgumentNullException("tc");
            }
            m_TypeConverter = tc;
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            m_ServiceProvider = serviceProvider;
            m_PropertyOwner = propertyOwner;
        }
        #endregion

        #region PropertyAdapterBase overrides

        #region Basic functionality

        /// <summary>
        /// Gets the value of the property represented by PropertyName
        /// </summary>
        /// <returns>The property value. If the underlying property is not of type string the converter will be used where applicable </returns>
        protected override object DoGetPropertyValue()
        {
            return m_CurrentValue;
        }

        /// <summary>
        /// Sets the property value represented by PropertyName
        /// </summary>
        /// <param name="value">The new property value. Allows having different implementations inside the 
        /// property adapter to deal with the situation when the OLE object the PropertyAdapter is connected to changes
        /// lets say from text to Bitmap. One question is what to do with NULL values
        /// </param>
        protected override void DoSetPropertyValue(object value)
        {
            // A null value is ignored and leaves the current text and listeners untouched.
            if (value != null)
            {
                // Non-string input, such as a Font object, is turned into its string form with the
                // current culture and no context.
                if (value.GetType() != typeof(string))
                {
                    value = m_TypeConverter.ConvertTo(null, CultureInfo.CurrentCulture, value, typeof(string));
                    // A conversion that yields null is dropped without raising a change
                    // notification.
                    if (value == null)
                    {
                        return;
                    }
                }

                // The event fires only when the text really differs, so setting the same font name
                // twice raises no second notification.
                if ((string)value != m_CurrentValue)
                {
                    m_CurrentValue = value.ToString();
                    FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs()
                    {
                        UpdateControlState = false,
                        PropertyChangedReason = PropertyChangedReason.All
                    });
                }
            }
        }

        /// <summary>
        /// Returns the underlying property type. The type is used determine how the property will be rendered in the grid
        /// </summary>
        /// <returns>Type</returns>
        protected override Type DoGetPropertyType()
        {
            return typeof(string);
        }

        /// <summary>
        /// Returns the object that owns the property
        /// </summary>
        /// <remarks>This is mostly used for multi select situations - i.e. when multiple objects share the same
        /// property adapter. Instead of the first underlying device we will actually pass the monitor grid as a first
        /// device. The grid will then ask a multimanger to pass him all devices that are really active.</remarks>
        /// <returns>The property owner</returns>
        protected override object DoGetPropertyOwner()
        {
            // Falling back to the adapter itself means the owner reported to the grid is never
            // null.
            if (m_PropertyOwner == null)
            {
                return this;
            }
            return m_PropertyOwner;
        }

        /// <summary>
        /// Returns the underlying working context. 
        /// </summary>
        /// <returns>The working context</returns>
        protected override IWorkingContext DoGetWorkingContext()
        {
            // A provider without an IContext yields a null working context instead of an
            // exception.
            IContext context = m_ServiceProvider.GetService(typeof(IContext)) as IContext;
            if (context == null)
            {
                return null;
            }
            else
            {
                return context.PeWorkingContext;
            }
        }

        /// <summary>
        /// See <see cref="PropertyAdapterBase.DoGetTypeConverter"/> for more information
        /// </summary>
        /// <returns>The specific type converter</returns>
        protected override TypeConverter DoGetTypeConverter()
        {
            // Do not wrap this converter with HmiTypeConverterProxy. See comment inside GetFontList.

            if (m_TypeConverter != null)
            {
                // The constructor rejects a null converter, so this return is always taken and the
                // proxy path below is never reached.
                return m_TypeConverter;
            }
            PropertyDescriptor p = PropertyDescriptor;
            if (p == null || PropertyOwner == null)
            {
                return null;
            }
            return HmiTypeConverterProxy.GetInstance(p, PropertyOwner);
        }

        #endregion

        #region Advanced requests: GetProvider

        /// <summary>
        /// Returns a specific store addin for this data type
        /// If the implementation doesnt implement a store addin it will be null
        /// </summary>
        /// <param name="serviceType">The requested service type.
        ///  The supported service are currently:
        ///  - IAutoCompletionSolutionProvider
        ///  - IPropertyAdapter
        /// The IPropertyAdapter is necessary because we used a specific implementation that differs from the one specified in the base class.
        ///  </param>
        /// <param name="result">If it returns <value>true</value>, contains the queried interface</param>
        /// <returns>Returns<value> true</value> if the requested service is supported, otherwise <value>false</value>.</returns>
        protected override bool DoGetService(Type serviceType, out object result)
        {
            bool success = false;
            result = null;
            // The font list is rebuilt on every request, so fonts installed since the last request
            // show up in the list.
            if (serviceType == typeof(IAutoCompletionSolutionProvider))
            {
                List<Font> fontList = GetFontList();
                // One provider instance is reused across requests, so font-change events can
                // refresh the list it already handed out.
                if (m_FontPickerSolutionProvider == null)
                {
                    m_FontPickerSolutionProvider = new FontPickerSolutionProvider(fontList);
                }
                else
                {
                    m_FontPickerSolutionProvider.Fontlist = fontList;
                }
                result = m_FontPickerSolutionProvider;
                success = true;
            }
            // This check is not an else branch, but the service types differ, so at most one
            // branch sets the result.
            if (serviceType == typeof(IPropertyAdapter) ||
                serviceType == typeof(ISelectedSolutionListener))
            {
                result = this;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Called when the first PropertyChanged listener is added.
        /// </summary>
        protected override void DoFirstPropertyChangedListenerAdded()
        {
            // Font events are wired only while someone listens, which keeps an unobserved adapter
            // from being held alive by the event manager.
            base.DoFirstPropertyChangedListenerAdded();
            AttachFontChangeEvents();
        }

        /// <summary>
        /// Called when the last PropertyChanged listener is removed.
        /// </summary>
        protected override void DoLastPropertyChangedListenerRemoved()
        {
            base.DoLastPropertyChangedListenerRemoved();
            DetachFontChangeEvents();
        }

        /// <summary>
        /// Attach font changed event to update the corresponding listbox content.
        /// </summary>
        private void AttachFontChangeEvents()
        {
            // Without an owner that yields an event manager, no events are attached and the list
            // is refreshed only on the next service request.
            if (EventManager == null)
            {
                return;
            }

            IEvent fontSettingsChangedEvent = EventManager["FontSettingsChangedEvent"];
            if (fontSettingsChangedEvent != null)
            {
                fontSettingsChangedEvent.Targets += new FontSettingsChangedEventHandler(OnFontSettingsChanged);
            }

            IEvent editingLanguageChanged = EventManager["EditingLanguageChanged"];
            if (editingLanguageChanged != null)
            {
                // An editing-language change can alter the available fonts, so it triggers the
                // same refresh as a font-settings change.
                editingLanguageChanged.Targets += new LanguageChangedEventHandler(OnFontSettingsChanged);
            }
        }

        /// <summary>
        /// Detach font changed event.
        /// </summary>
        private void DetachFontChangeEvents()
        {
            if (EventManager == null)
            {
                return;
            }

            // The event manager is looked up again here; if the owner changed since attaching, the
            // handlers are removed from the new owner's events.
            IEvent fontSettingsChangedEvent = EventManager["FontSettingsChangedEvent"];
            if (fontSettingsChangedEvent != null)
            {
                // Removal works with a new delegate instance because delegates compare equal by
                // target and method.
                fontSettingsChangedEvent.Targets -= new FontSettingsChangedEventHandler(OnFontSettingsChanged);
            }

            IEvent editingLanguageChanged = EventManager["EditingLanguageChanged"];
            if (editingLanguageChanged != null)
            {
                editingLanguageChanged.Targets -= new LanguageChangedEventHandler(OnFontSettingsChanged);
            }
        }

        /// <summary>
        /// Returns a sorted list of unique fonts used for the TYPE.
        /// </summary>
        private List<Font> GetFontList()
        {
            // Fonts come back in the converter's standard-value order, with duplicates kept.
            List<Font> fontList = new List<Font>();

            // No need to wrap the returned converter with the HmiTypeConverterProxy since the FontPickerConverter does not depend on the context:
            string[] fontNames = new string[m_TypeConverter.GetStandardValues().Count];
            // GetStandardValues is called twice; the array size relies on both calls returning the
            // same number of entries.
            m_TypeConverter.GetStandardValues().CopyTo(fontNames, 0);
            foreach (string fontName in fontNames)
            {
                // Names starting with "@" are the vertical-writing variants of fonts and are kept
                // out of the picker.
                if (!fontName.StartsWith("@"))
                {
                    // Each entry is a 12 pixel regular sample font used to preview the name;
                    // whatever TryCreateFont returns is added unchecked.
                    fontList.Add(FontGenerator.TryCreateFont(fontName, 12f, FontStyle.Regular, GraphicsUnit.Pixel, 1, false));
                }
            }
            return fontList;
        }

        #endregion

        #region Advanced requests: Readonly

        /// <summary>
        /// Returns whether the property is readonly
        /// </summary>
        /// <returns>Returns<value> true</value> if the property is readonly, otherwise <value>false</value>.</returns>
        protected override bool DoGetReadOnly()
        {
            return m_ReadOnly;
        }

        #endregion

        #region Advanced requests: Browsable
        /// <summary>
        /// Get indicator whether or not the underlying property is visible
        /// </summary>
        /// <returns>Returns true if the property is visible; otherwise, false.</returns>
        protected override bool DoGetBrowsable()
        {
            return m_Visible;
        }
        #endregion

        #region Advanced requests: Enabled

        /// <summary>
        /// Determines whether the property is currently available.
        /// 
        /// Property is available when
        /// - the underlying device reports the getting of the property value as valid. The property state gets validated against PropertyState.Disabled
        /// - otherwise ~m_Enabled
        /// </summary>
        /// <returns>Returns<value> true</value> if the property is available, otherwise <value>false</value>.</returns>
        protected override bool DoGetEnable()
        {
            // An owner that can report property state takes priority over m_Enabled, so
            // SetEnabledState has no visible effect for such owners.
            IPropertyValid pmv = PropertyOwner as IPropertyValid;
            if (pmv != null)
            {
                object additionalMessage = null;
                PropertyState checkedState = PropertyState.Disabled;
                // GetPropertyState returns true when the property is in the Disabled state, so the
                // result is negated.
                return !pmv.GetPropertyState(PropertyName, checkedState, out additionalMessage);
            }

            return m_Enabled;
        }

        #endregion
        #endregion

        #region Adapter specific

        /// <summary>
        /// Turns the control into ReadOnly mode, meaning that the contained property
        /// cannot be changed using the respective UI.
        /// </summary>
        public new void DoSetReadOnly(bool value)
        {
            // A notification fires only on a real change, with UpdateControlState set so the
            // control redraws its editability.
            if (value != m_ReadOnly)
            {
                m_ReadOnly = value;
                FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs()
                {
                    UpdateControlState = true,
                    PropertyChangedReason = PropertyChangedReason.ReadOnly
                });
            }
        }

        /// <summary>
        /// Disable the Font Adapter.
        /// </summary>
        /// <param name="value">Is the Font enabled.</param>
        public void SetEnabledState(bool value)
        {
            // Uses the ReadOnly reason as well, so listeners refresh the same control state as for
            // a read-only change.
            if (value != m_Enabled)
            {
                m_Enabled = value;
                FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs()
                {
                    UpdateControlState = true,
                    PropertyChangedReason = PropertyChangedReason.ReadOnly
                });
            }
        }


        /// <summary>
        /// Change the associated property owner with a multi select capable adapter. 
        /// </summary>
        /// <param name="propertyOwner">The property owner (multi select listener).</param>
        public void DoSetPropertyOwner(object propertyOwner)
        {
            // Font events stay attached to the previous owner's event manager; attach and detach
            // follow listener count, not owner changes.
            m_PropertyOwner = propertyOwner;
        }

        /// <summary>
        /// Gets an <see cref="IEventManager"/> instance associated to this font picker property adapter.
        /// </summary>
        /// <value>The EventManager for a font picker property adapter.</value>
        public IEventManager EventManager
        {
            get
            {
                // "cache" m_PropertyOwner because it might have changed since last time my owner was queried
                if (m_PropertyOwner != null && m_PropertyOwner is IHmiObject)
                {
                    return (m_PropertyOwner as IHmiObject).Context.EventManager;
                }
                if (m_PropertyOwner is IServiceProvider)
                {
                    IContext context = (m_PropertyOwner as IServiceProvider).GetService(typeof(IContext)) as IContext;
                    if (context != null)
                    {
                        return context.EventManager;
                    }
                }
                return null;
            }
        }

        private void OnFontSettingsChanged(object sender, EventArgs e)
        {
            // Before the first auto-completion request there is no provider, so a font change has
            // nothing to refresh.
            if (m_FontPickerSolutionProvider != null)
            {
                m_FontPickerSolutionProvider.Fontlist = GetFontList();
            }
        }

        #endregion
        #region ISelectedSolutionListener members

        /// <summary>
        /// This method is called when a solution is selected from the solution list of an auto-completion entry.
        /// </summary>
        /// <param name="selectedSolutionInfo">Information about the selected solution.</param>
        public void OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo)
        {
            if (selectedSolutionInfo == null)
            {
                throw new ArgumentNullException("selectedSolutionInfo");
            }
            // A selection goes through the same path as a typed value, so an unchanged name raises
            // no event.
            DoSetPropertyValue(selectedSolutionInfo.NewText);
        }

        #endregion
    }
}
