using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The look-ups of <see cref="HmiObjectConstants"/> as extension methods of host objects and
    /// browsables: from a host object to its HMI object, handle, device and HMI context.
    /// </summary>
    public static class CoreObjectExtensions
    {
        /// <summary>The HMI object of a host object as the given interface.</summary>
        public static T GetHmiBaseObject<T>(this ICoreObject coreObject) where T : class
        {
            return HmiObjectConstants.GetHmiBaseObject<T>(coreObject);
        }

        /// <summary>The HMI object of a host object.</summary>
        public static IHmiObject GetHmiBaseObjectFromCoreObject(this ICoreObject coreObject)
        {
            return HmiObjectConstants.GetHmiBaseObjectFromCoreObject(coreObject);
        }

        /// <summary>The HMI object of a host object as seen from a device.</summary>
        public static IHmiObject GetHmiBaseObjectFromCoreObject(this ICoreObject coreObject, IHmiObject device)
        {
            return HmiObjectConstants.GetHmiBaseObjectFromCoreObject(coreObject, device);
        }

        /// <summary>The HMI object behind a browsable.</summary>
        public static IHmiObject GetHmiBaseObjectFromBrowsable(this IBrowsable browsable)
        {
            return HmiObjectConstants.GetHmiBaseObjectFromBrowsable(browsable);
        }

        /// <summary>The handle of a host object.</summary>
        public static HmiObjectHandle GetHandleFromCoreObject(this ICoreObject coreObject)
        {
            return HmiObjectConstants.GetHandleFromCoreObject(coreObject);
        }

        /// <summary>The handle of a host object as seen from a device.</summary>
        public static HmiObjectHandle GetHandleFromCoreObject(this ICoreObject coreObject, IHmiObject device)
        {
            return HmiObjectConstants.GetHandleFromCoreObject(coreObject, device);
        }

        /// <summary>The handle of the host object behind a browsable.</summary>
        public static HmiObjectHandle GetHandleFromCoreObject(this IBrowsable browsable)
        {
            return HmiObjectConstants.GetHandleFromCoreObject(browsable);
        }

        /// <summary>The host object behind an object compatible with a handle.</summary>
        public static ICoreObject GetCoreObjectFromObject(this object value, bool throwOnError)
        {
            return HmiObjectConstants.GetCoreObjectFromObject(value, throwOnError);
        }

        /// <summary>The HMI object behind an object compatible with a handle.</summary>
        public static IHmiObject GetHmiObjectFromObject(this object value)
        {
            return HmiObjectConstants.GetHmiObjectFromObject(value);
        }

        /// <summary>The HMI device a host object belongs to.</summary>
        public static IHmiObject GetHmiDeviceFromCoreObject(this ICoreObject coreObject)
        {
            return HmiObjectConstants.GetHmiDeviceFromCoreObject(coreObject);
        }

        /// <summary>The HMI device of a target.</summary>
        public static IHmiObject GetHmiDeviceFromTarget(this ICoreObject target)
        {
            return HmiObjectConstants.GetHmiDeviceFromTarget(target);
        }

        /// <summary>The HMI context a host object lives in.</summary>
        public static IContext GetHmiContextFromCoreObject(this ICoreObject coreObject)
        {
            return HmiObjectConstants.GetHmiContextFromCoreObject(coreObject);
        }
    }
}
