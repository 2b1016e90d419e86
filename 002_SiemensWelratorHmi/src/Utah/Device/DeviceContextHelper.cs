/*
 * Answers two questions about where a core device object lives, by reading its Context: whether
 * its environment type is Project, and whether its environment root object is a screen-module
 * version object, which the second method treats as the faceplate case. Both methods throw
 * ArgumentNullException for a null device rather than returning false.
 */
namespace Siemens.Welrator.Hmi.Utah.Device
{
    using Automation.ObjectFrame;
    using Modules.ScreenModules;
    using System;
    using System.Diagnostics.CodeAnalysis;

    public static class DeviceContextHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Argument validation is done via ExtendedValidation.ArgumentValidation."), SuppressMessage("Microsoft.Design", "CA1062", Justification = "Argument validation is done via ExtendedValidation.ArgumentValidation.")]
        public static bool IsDeviceInProjectContext(ICoreObject coreDevice)
        {
            if (coreDevice == null)
            {
                throw new ArgumentNullException("coreDevice");
            }

            // Only the EnvironmentType value decides this; the environment root object is not
            // looked at.
            return coreDevice.Context.EnvironmentType == EnvironmentType.Project;
        }

        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Argument validation is done via ExtendedValidation.ArgumentValidation.")]
        public static bool IsDeviceInFaceplateContext(ICoreObject coreDevice)
        {
            if (coreDevice == null)
            {
                throw new ArgumentNullException("coreDevice");
            }

            // Compares the full type name of the environment root against
            // typeof(...).ToString(), which is the full name including the namespace.
            return (coreDevice.Context.EnvironmentRootObject.GetObjectType().FullName ==
                    typeof(HmiScreenModuleVersionData).ToString());
        }
    }
}
