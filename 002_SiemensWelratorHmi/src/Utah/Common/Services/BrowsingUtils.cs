using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Siemens.Welrator.Hmi.Global;
using IContext = Siemens.Welrator.Hmi.Utah.Common.Base.IContext;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;
using IGenericAttributeSet = Siemens.Automation.ObjectFrame.IGenericAttributeSet;
using IHmiObject = Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject;
using PEWorkingContext = Siemens.Welrator.Hmi.Utah.Common.Base.IContext;
using IPropertyTable = Siemens.Welrator.Hmi.Utah.Common.Base.IPropertyTable;
using IHmiObjectHandleTypeConverterPlugin = Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObjectHandleTypeConverterPlugin;
using ScopeInfo = Siemens.Welrator.Hmi.Utah.Common.Services.ScopeInfo;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.AlarmServices;
using Siemens.Welrator.AlarmServices.Interfaces;
using Siemens.Welrator.AlarmServices.Interfaces.AlarmClasses;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Devices;
using Siemens.Welrator.HwConfiguration.Model;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;


namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Utility methods to
    /// </summary>
    public static class BrowsingUtils
    {
        /// <summary>
        /// Returns the list of property names from the given <see cref="IPropertyTable"/>, that:
        /// * are browsable
        /// * enabled
        /// * have a <see cref="Color"/> value.
        /// </summary>
        /// <param name="table">IPropertyTable containing properties</param>
        /// <returns>Return the list of property names with a <see cref="Color"/> value</returns>
        public static IList<string> GetColorPropertyNamesfromPropertyTable(IPropertyTable table)
        {
            // Only an IHmiObject with a non-null Proxy supplies descriptors; any other table
            // yields an empty list, never null.
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            IList<string> returnList = new List<string>();

            IHmiObject hmiObject = table as IHmiObject;
            PropertyDescriptorCollection properties = null;

            if ((hmiObject != null) && (hmiObject.Proxy != null))
            {
                // The BrowsableAttribute(true) filter makes TypeDescriptor drop non-browsable
                // descriptors up front; pd.IsBrowsable below checks each descriptor again.
                properties = TypeDescriptor.GetProperties(hmiObject.Proxy, new Attribute[] { new BrowsableAttribute(true) });
            }

            if (properties == null)
            {
                return returnList;
            }

            foreach (PropertyDescriptor pd in properties)
            {
                // All three tests must pass. IsPropertyEnabled is false for an object that does
                // not implement IPropertyAccess, so such objects yield no names. The value is read
                // through the table indexer, so a property whose current value is null is skipped
                // even if its type is Color.
                if (IsPropertyEnabled(hmiObject, pd.Name)
                    && pd.IsBrowsable
                    && table[pd.Name] is Color)
                {
                    returnList.Add(pd.Name);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Gets a service from an object that supports <see cref="IServiceProvider"/>
        /// </summary>
        /// <typeparam name="T">Type of the service</typeparam>
        /// <param name="provider">The service provider</param>
        /// <returns>Returns the service from the service provider</returns>
        public static T GetService<T>(object provider) where T : class
        {
            T returnValue = default(T);
            // A provider that implements IServiceProvider is only asked for the service and is
            // never cast to T itself. Any other object is cast directly, so a null provider
            // returns null.
            IServiceProvider serviceProvider = provider as IServiceProvider;
            if (serviceProvider != null)
            {
                returnValue = serviceProvider.GetService(typeof(T)) as T;
            }
            else
            {
                returnValue = provider as T;
            }
            return returnValue;
        }

        /// <summary>
        /// Determine whether the station is a single- or two-level station. 
        /// Throws an ArgumentNullException if the <paramref name="coreObject"/> is null.
        /// </summary>
        /// <param name="coreObject">Could be a "IHmiObject" or "IContext" or null reference.</param>
        /// <returns>Returns true if the <paramref name="coreObject"/> is a two-level station, otherwise false.</returns>
        public static bool IsTwoLevelStation(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            // The module check runs first because a module device, or anything below one, is never
            // reported as two-level, whatever its attributes hold.
            if (IsHmiModuleDevice(coreObject))
            {   // station doesn't exist -> single level HMI 
                // HMI module has no station below , but is no single-level either
                return false;
            }

            IGenericAttributeSet defaultAttributeSet4Station = coreObject.GetAttributeSet(typeof(IPersistentExpandoData)) as IGenericAttributeSet;
            // Two-level is the default. A missing attribute set, a missing flag or a false flag
            // all return true, and only a stored true means single-level. A flag holding a
            // non-bool value throws InvalidCastException on the cast.
            return (defaultAttributeSet4Station == null) || (defaultAttributeSet4Station.GetAttribute("IsSingleLevelHmiStation") == null) || !(bool)defaultAttributeSet4Station.GetAttribute("IsSingleLevelHmiStation");
        }

        /// <summary>
        /// Adds items of one list to another, if the item doesnt exist already.
        /// </summary>
        /// <typeparam name="T">Type T of Items</typeparam>
        /// <param name="target">target list</param>
        /// <param name="source">source list whose items must be added to target list</param>
        public static void AddListExtension<T>(this List<T> target, List<T> source) where T : IEquatable<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Items are compared with IEquatable<T>.Equals one by one. Each added item is visible
            // to later Exists checks, so duplicates inside source are dropped too. Example: target
            // [1], source [1, 2, 2] gives [1, 2].
            source.ForEach(delegate(T item)
            {
                // Here we want to overrule the comparison since we want to use Equals
                if (!target.Exists(delegate(T tItem)
                {
                    return tItem.Equals(item);
                }))
                {
                    target.Add(item);
                }
            });
        }

        /// <summary>
        /// Gets device dependent data on info.
        /// </summary>
        /// <typeparam name="T">Type of info.Info</typeparam>
        /// <typeparam name="U">Type of info.Dependency</typeparam>
        /// <param name="info">Info object that contains a device dependency info</param>
        /// <param name="typeDescriptorContext">The typeDescriptorContext in which this call should be performed. Could be null, e.g. in online mode.</param>
        internal static T GetDeviceDependentValue<T, U>(ConditionedInfo<T, U> info, ITypeDescriptorContext typeDescriptorContext) where T : class
            where U : class
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            T returnValue = default(T);
            // An unconditioned info yields null, not its Info. ScopeInfo.GetScope only calls this
            // for conditioned infos.
            if (info.IsConditioned)
            {
                string device = info.Dependency as string;
                // A null typeDescriptorContext, e.g. in online mode, skips the lookup, so the
                // result is null. GetContext itself would throw on null.
                IDeviceTypeService deviceTypeService = (typeDescriptorContext != null ? GetContext(typeDescriptorContext)?.GetService(typeof(IDeviceTypeService)) : null) as IDeviceTypeService;
                if (deviceTypeService != null)
                {
                    IHmiDeviceProxy hmiDeviceProxy = deviceTypeService.GetDeviceTypeProxy(GetDevice(typeDescriptorContext)) as IHmiDeviceProxy;
                    if (hmiDeviceProxy != null)
                    {
                        PropertyResults results;
                        // The device proxy is read for a map from the Dependency string to the
                        // value. A failed read, an empty Dependency, a result of another type or a
                        // missing key all leave the result null.
                        object objectAsDictionary = hmiDeviceProxy.GetProperty("ObjectPicker_Info", out results);

                        if ((results == PropertyResults.Successfull) && (!string.IsNullOrEmpty(device)))
                        {
                            Dictionary<string, string> dictionary = objectAsDictionary as Dictionary<string, string>;
                            if ((dictionary != null) && dictionary.ContainsKey(device))
                            {
                                // A stored value that is not a T also gives null.
                                returnValue = dictionary[device] as T;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Get the device object of the node specified by "context".
        /// </summary>
        /// <param name="context">context to use</param>
        /// <returns>returns the device of the node; null if no device could be found</returns>
        public static IHmiObject GetDevice(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                throw (new ArgumentNullException("context"));
            }

            IHmiObject hmiDevice = null;
            object obj = context.Instance;

            if (obj != null)
            {
                // Lookup order: the HmiObject's own Device first, then an IDeviceProvider
                // implemented by the instance, then one served by it. A null Instance returns
                // null.
                IHmiObject hmiObject = BrowsingUtils.GetHmiObjectFromObject(obj);
                hmiDevice = ((hmiObject != null) ? (hmiObject.Device) : (null));

                if (hmiDevice == null)
                {
                    IDeviceProvider deviceProvider = obj as IDeviceProvider;
                    if (deviceProvider != null)
                    {
                        return deviceProvider.GetDevice();
                    }
                    deviceProvider = (obj as IServiceProvider)?.GetService(typeof(IDeviceProvider)) as IDeviceProvider;
                    if (deviceProvider != null)
                    {
                        return deviceProvider.GetDevice();
                    }
                }
            }

            return hmiDevice;
        }

        /// <summary>
        /// Gets the plugins for a type.
        /// </summary>
        /// <param name="serviceProvider">Service Provider</param>
        /// <param name="fullTypeName">Name of the full type.</param>
        /// <returns>Returns a list of type converter plugins</returns>
        public static IEnumerable<IHmiObjectHandleTypeConverterPlugin> GetPlugins4Type(IServiceProvider serviceProvider, string fullTypeName)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            IEnumerable<IHmiObjectHandleTypeConverterPlugin> pluginList = new List<IHmiObjectHandleTypeConverterPlugin>();
            // The service is requested by interface but cast to the concrete
            // ApplicableTypesService. Any other implementation is treated as absent and yields the
            // empty list.
            ApplicableTypesService applicableTypesService = serviceProvider.GetService(typeof(IApplicableTypesService)) as ApplicableTypesService;
            if (applicableTypesService != null)
            {
                pluginList = applicableTypesService.GetTypeConverterPlugins(fullTypeName);
            }
            return pluginList;
        }

        /// <summary>
        /// Loads a Dlc and returns the service that is needed.
        /// </summary>
        /// <typeparam name="T">Type of service needed</typeparam>
        /// <param name="context">Workingcontext</param>
        /// <param name="serviceID">Id used to load the dlc</param>
        /// <returns>Returns the service</returns>
        public static T GetServiceDlc<T>(IContext context, string serviceID) where T : class
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // An empty serviceID is rejected as well, with ArgumentNullException like null.
            if (string.IsNullOrEmpty(serviceID))
            {
                throw new ArgumentNullException("serviceID");
            }

            T returnValue = default(T);
            if (context != null)
            {
                // Null if the loaded DLC does not implement T.
                returnValue = context.LoadDlc(serviceID) as T;
            }

            return returnValue;
        }



        /// <summary>
        /// Creates a new PE alarm class core object.
        /// </summary>
        /// <param name="projectContext">The <see cref="IContext"/></param>
        /// <returns>The <see cref="ICoreObject"/> that was created</returns>
        public static ICoreObject CreatePeAlarmClassCoreObject(IContext projectContext)
        {
            if (projectContext == null)
            {
                throw new ArgumentNullException("projectContext");
            }

            ICoreObject newCoreObject = null;

            // Missing alarm services or a failed create return null rather than throw.
            IAlarmServices alarmServices = BrowsingUtils.GetServiceDlc<IAlarmServices>(projectContext, "Siemens.Welrator.AlarmServices");

            if (alarmServices != null)
            {
                // The new alarm class is created under the environment root object of the PE core
                // context.
                IAlarmClass newAlarmClass = alarmServices.AlarmClassManager.CreateAlarmClass(projectContext.PeCoreContext.EnvironmentRootObject, null);

                if (newAlarmClass != null)
                {
                    newCoreObject = newAlarmClass.CoreObject;
                }
            }

            return newCoreObject;
        }

        /// <summary>
        /// Gets the HMI object from object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>Returns the HMI object from a specific input object.</returns>
        public static IHmiObject GetHmiObjectFromObject(object obj)
        {
            // Lookup order: HmiObjectConstants, then the BaseHmiObject of an IUtahSite on an
            // IComponent, then an IServiceProvider. The first non-null result wins.
            IHmiObject hmiObject = HmiObjectConstants.GetHmiObjectFromObject(obj);

            if (hmiObject == null)
            {
                IUtahSite utahSite = (obj as System.ComponentModel.IComponent)?.Site as IUtahSite;
                if (utahSite != null)
                {
                    hmiObject = utahSite.HmiObject != null ? utahSite.HmiObject.BaseHmiObject : null;
                }

                if (hmiObject == null)
                {
                    IServiceProvider serviceProvider = obj as IServiceProvider;
                    if (serviceProvider != null)
                    {
                        hmiObject = serviceProvider.GetService(typeof(IHmiObject)) as IHmiObject;
                    }
                }
            }

            return hmiObject;
        }

        /// <summary>
        /// Gets the settings service.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns the settings service</returns>
        public static ISettingsService GetSettingsService(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The DLC is loaded on every call; the result is null if the loaded object is not an
            // ISettingsService.
            return context.PeWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as ISettingsService;
        }



        /// <summary>
        /// Gets a stored setting.
        /// </summary>
        /// <param name="context">context from where the settings service will be opened</param>
        /// <param name="setting">setting string identifier, must be unique</param>
        public static object GetStoredSetting(IContext context, string setting)
        {
            object returnValue = null;

            // The setting name is checked before the context, so an empty name throws
            // ArgumentException even when context is null.
            if (string.IsNullOrEmpty(setting))
            {
                throw new ArgumentException("setting can't be null", "setting");
            }

            ISettingsService settingsService = BrowsingUtils.GetSettingsService(context);

            if (settingsService.SettingExists(setting))
            {
                // Values are byte arrays written by StoreSetting with BinaryFormatter, so reading
                // must use the same formatter.
                byte[] dataBuffer = settingsService.GetValue<byte[]>(setting);

                if (dataBuffer != null)
                {
                    using (PEMemoryStream memoryStream = new PEMemoryStream(dataBuffer))
                    {
                        IFormatter readFormatter = new BinaryFormatter();

                        // An empty buffer returns null instead of passing an empty stream to
                        // Deserialize.
                        if (memoryStream.Length > 0)
                        {
                            returnValue = readFormatter.Deserialize(memoryStream);
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Stores a setting in the repository.
        /// </summary>
        /// <param name="object2Store">Object to store - has to be serializeable.</param>
        /// <param name="settingId">Id of the setting we store this object under.</param>
        /// <param name="templateId">Id of the template which is used to create the setting, if it does not exist.</param>
        /// <param name="context">Context to be used.</param>
        public static void StoreSetting(object object2Store, string settingId, string templateId, IContext context)
        {
            // All four arguments are required. Empty ids are rejected with ArgumentNullException
            // like null.
            if (object2Store == null)
            {
                throw new ArgumentNullException("object2Store");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (string.IsNullOrEmpty(settingId))
            {
                throw new ArgumentNullException("settingId");
            }

            if (string.IsNullOrEmpty(templateId))
            {
                throw new ArgumentNullException("templateId");
            }

            using (PEMemoryStream memoryStream = new PEMemoryStream())
            {
                ISettingsService settingsService = BrowsingUtils.GetSettingsService(context);
                IFormatter writeFormatter = new BinaryFormatter();
                // BinaryFormatter throws SerializationException for a non-serializable object
                // graph, and then nothing is written to the settings.
                writeFormatter.Serialize(memoryStream, object2Store);
                byte[] dataBuffer = new byte[memoryStream.Length];

                dataBuffer = memoryStream.ToArray();
                // The template is used only when the setting is first created. Later stores just
                // overwrite the value.
                if (!settingsService.SettingExists(settingId))
                {
                    settingsService.CreateSetting(settingId, templateId);
                }
                settingsService.SetValue<byte[]>(settingId, dataBuffer);
            }
        }

        /// <summary>
        /// Method to get the context needed to get services.
        /// A valid typedescriptorcontext always has a Instance. A Instance is a valid object or IServiceProvider or an object containing a valid object or IServiceProvider
        /// </summary>
        /// <param name="typeDescriptorContext">typedescriptorcontext to use</param>
        /// <returns>returns the context of the typedescriptortcontext. Could be the "root context" (hmiproject) or the base class context. Could also be null</returns>
        public static IContext GetContext(ITypeDescriptorContext typeDescriptorContext)
        {
            if (typeDescriptorContext == null)
            {
                throw (new ArgumentNullException("typeDescriptorContext"));
            }

            // Lookup order: HmiObjectConstants, then the Instance as IHmiObject, then its
            // IUtahSite, then the Instance as IServiceProvider. The first non-null context wins.
            IContext returnValue = HmiObjectConstants.GetUtahContext(typeDescriptorContext);

            if (returnValue == null && typeDescriptorContext.Instance != null)
            {
                IHmiObject hmiObject = typeDescriptorContext.Instance as IHmiObject;
                if (hmiObject != null)
                {
                    returnValue = hmiObject.Context;
                }

                if (returnValue == null)
                {
                    IComponent component = typeDescriptorContext.Instance as IComponent;
                    if (component != null)
                    {
                        IUtahSite utahSite = component.Site as IUtahSite;
                        if (utahSite != null && utahSite.HmiObject != null)
                        {
                            returnValue = utahSite.HmiObject.Context;
                        }
                    }
                }

                if (returnValue == null)
                {
                    IServiceProvider serviceProvider = typeDescriptorContext.Instance as IServiceProvider;
                    if (serviceProvider != null)
                    {
                        returnValue = serviceProvider.GetService(typeof(IContext)) as IContext;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Determines if CoreObject is scadart :  hmiStation is HMI Runtime
        /// </summary>
        /// <param name="coreObject">coreObject</param>
        /// <returns>returns true if coreObject is 'HMI_Runtime'; otherwise false</returns>
        public static bool IsScadaRt(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            // Only the runtime id of the HMI application on the object's target is compared.
            if (coreObject.GetTarget().AccessService<IHmiApplicationAccess>().HmiSwApplicationAttributes.HmiRuntimeId ==
                HmiApplicationRtId.HmiRuntime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Concatenates the object name and the name of its version (if the object is a variation) to a formatted string
        /// </summary>
        /// <param name="obj">The object</param>
        /// <returns>Returns a formatted string</returns>
        public static string GetInstanceFullTypeName(ICoreObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // Setting type name default value with the object name
            string returnValue = null;
            // The cast throws InvalidCastException if the attribute set is not an ICoreAttributes.
            returnValue = ((ICoreAttributes)obj.GetAttributeSet(typeof(ICoreAttributes))).Name;

            //Add to the name : "(template version)" if is a Variation
            IByCopyInstanceObject iCopyInstance = obj.AccessService<IByCopyInstanceObject>();
            if (iCopyInstance != null
            && iCopyInstance.HasVersion())
            {
                IPropertyAdapter iPropertyAdapter = iCopyInstance.GetVersion().GetAdapter("Siemens.Automation.CommonServices.Library.AdapterExtender.VersionFullNameAsString");
                if (iPropertyAdapter != null)
                {
                    // Example: name "Motor" with version full name "X" gives "Motor [X]". A
                    // non-string PropertyValue gives "Motor []".
                    returnValue += " [" + (iPropertyAdapter.PropertyValue as string) + "]";
                }
            }

            return returnValue == null ? null : (returnValue.ToString());
        }
        private static bool IsPropertyEnabled(IHmiObject hmiObject, string propertyName)
        {
            IPropertyAccess propertyAccess = hmiObject as IPropertyAccess;

            if (propertyAccess == null)
            {
                // No IHmiObject or aggregates IPropertyAccess, exit with false
                return false;
            }

            object temp;
            // Only the Disabled state is queried, and its out value is ignored.
            if (propertyAccess.GetPropertyState(propertyName, PropertyState.Disabled, out temp))
            {
                // Property is marked as disabled, exit with false
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if coreobject (or one of its parents) is a "HMI Module Device"
        /// </summary>
        /// <param name="coreObject">coreObject</param>
        /// <returns>returns true if coreobject is a "HMI Module Device"; otherwise false</returns>
        private static bool IsHmiModuleDevice(ICoreObject coreObject)
        {   // walk up across the station until we reach the top
            // The walk starts with the object itself, so a module device matches as well as
            // anything below it.
            while (coreObject != null)
            {
                // Types are matched by full type name string, not by type identity.
                if (coreObject.GetObjectType().FullName == HmiModuleDeviceData.FullName)
                {
                    return true;
                }

                coreObject = coreObject.GetParent();
            }

            return false;
        }
    }
}
