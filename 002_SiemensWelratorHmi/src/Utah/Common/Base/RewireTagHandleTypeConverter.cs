namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using Siemens.Automation.ObjectFrame;
	using System;
	using System.ComponentModel;
	using System.Globalization;

    /// <summary>
    /// Type converter to convert between RewireToTag property of the Text and Graphics Lists and HmiObjectHandle.
    /// </summary>
    public class RewireTagHandleTypeConverter : TypeConverter, IUtahContext
    {
        /// <summary>
        /// The UTAH context
        /// </summary>
        private IContext utahContext = null;

        /// <summary>
        /// Range counter class to keep track of the range strings and errors
        /// </summary>
        private class RangeString
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RangeString"/> class.
            /// </summary>
            public RangeString()
            {
            }
        }

        /// <summary>
        /// Gets or sets the objec type.
        /// </summary>
        /// <value>The object type.</value>
        protected Type HmiType
        {
            // Type whose object manager is queried when a name is resolved; it defaults to the tag
            // type, and with null, string input is refused.
            get
            {
                return hmiType;
            }
            set
            {
                hmiType = value;
            }
        }

        #region Fields
        private Type hmiType = TypeResolver.Tag;
        #endregion

        #region Construction And Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="RewireTagHandleTypeConverter"/> class.
        /// </summary>
        public RewireTagHandleTypeConverter()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"/> that represents the type from which you want to convert.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="sourceType"/> parameter is null.</exception>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only the exact interface type matches here; a concrete type that implements
            // IHmiObject goes on to the base converter.
            if (sourceType == typeof(IHmiObject))
            {
                return true;
            }

            if (sourceType == typeof(HmiObjectHandle))
            {
                return true;
            }

            // Texte zurückliefern wenn Typ des Listcontrols gesetzt ist.
            // Prüft ob der hmiType von EnumerationsList gesetzt ist.
            if (sourceType == typeof(string) && hmiType != null)
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null.</exception>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            if (destinationType == typeof(IHmiObject))
            {
                return true;
            }

            if (destinationType == typeof(HmiObjectHandle))
            {
                return true;
            }

            // RangeString exists only as a marker destination type; it yields the object name the
            // same way as string.
            if (destinationType == typeof(RangeString))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is IHmiObject)
            {
                IHmiObject hmiObject = value as IHmiObject;
                // Always true after the is check; an IHmiObject becomes its handle.
                if (hmiObject != null)
                {
                    return hmiObject.Handle;
                }
            }
            else if (value is HmiObjectHandle)
            {
                return value;
            }
            // Umwandlung String zurück in HmiObjectHandle.
            // Prüft außerdem ob der hmiType von EnumerationsList gesetzt ist.
            else if (value is string && hmiType != null)
            {
                // The context is refreshed on each call, but is kept unchanged when the caller
                // gives no service provider, so a context from an earlier call can still be in
                // use.
                SetUtahContext(context);

                if (UtahContext != null)
                {
                    IManagerHost managerHost = UtahContext.GetService(typeof(IManagerHost)) as IManagerHost;
                    if (managerHost != null)
                    {
                        IHmiObjectManagerDataAccess hmiObjectManagerAccess = managerHost[hmiType] as IHmiObjectManagerDataAccess;

                        // Kein neuer Tag für NULL anlegen.
                        if (hmiObjectManagerAccess != null)
                        {
                            // Cannot be reached, since value passed the is-string check above.
                            if (value == null)
                            {
                                throw new ArgumentNullException("value");
                            }

                            // Looks up objects by name with the name filter, sorted by Name
                            // ascending, and takes the first match; more than one match resolves
                            // to the first in that order.
                            MemberSelector memberSelector = new MemberSelector(new NameFilter((string)value.ToString()), "Name ASC");
                            using (ICoreObjectCollection coreObjectCollection = hmiObjectManagerAccess.GetCoreObjectCollection(memberSelector))
                            {
                                if (coreObjectCollection != null && coreObjectCollection.Count > 0)
                                {
                                    return HmiObjectConstants.GetHandleFromCoreObject(coreObjectCollection[0]);
                                }
                            }
                        }
                    }
                }

                // An unknown name, or a missing context, manager or data access, gives the empty
                // handle instead of an exception.
                return HmiObjectHandle.Empty;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is HmiObjectHandle)
            {
                HmiObjectHandle hmiObject = (HmiObjectHandle)value;

                // Rückgabe von Text oder Graphik
                if (destinationType == typeof(HmiObjectHandle))
                {
                    return value;
                }
                else
                {
                    // The name is looked up only for a non-empty handle; an empty handle shows the
                    // RewireToTagString text of the edited instance.
                    if (hmiObject != HmiObjectHandle.Empty)
                    {
                        SetUtahContext(context);

                        if (UtahContext != null)
                        {
                            // When the handle resolves to no object, or the destination is not
                            // handled here, control falls to the base converter.
                            IHmiObject foundObject = hmiObject.GetHmiObject();
                            if (foundObject != null)
                            {
                                // Rückgabe von Text oder Graphik
                                if (destinationType == typeof(string) || destinationType == typeof(RangeString))
                                {
                                    return foundObject.Name;
                                }
                                else if (destinationType == typeof(IHmiObject))
                                {
                                    return foundObject;
                                }
                            }
                        }
                    }
                    else if (destinationType == typeof(string))
                    {
                        if (context != null)
                        {
                            // Get the RewireToTagString property to display its text
                            object targetInstance = context.Instance;
                            // The edited instance must expose a property named RewireToTagString;
                            // otherwise the base converter is used.
                            PropertyDescriptor rewireDescriptor = TypeDescriptor.GetProperties(targetInstance)["RewireToTagString"];
                            if (rewireDescriptor != null)
                            {
                                return rewireDescriptor.GetValue(targetInstance) as string;
                            }
                        }
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the UTAH context used by this converter.
        /// </summary>
        /// <value></value>
        public IContext UtahContext
        {
            get
            {
                // use own implementation to be compatible with DataMonitor
                return utahContext;
            }
            set
            {
                utahContext = value;
            }
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Sets the UTAH context.
        /// </summary>
        /// <param name="context">The context.</param>
        protected void SetUtahContext(object context)
        {
            IServiceProvider Provider = context as IServiceProvider;
            if (Provider != null)
            {
                // Sets the field directly, so the public setter is bypassed.
                utahContext = Provider.GetService(typeof(IContext)) as IContext;
            }
        }
        #endregion
    }
}
