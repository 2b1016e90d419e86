/*
 * Builds, but does not throw, the DlcManagerException instances that DlcResolver throws. The
 * messages name the service type by its full name and each DLC by its ToString text.
 */
using System.Linq;

namespace Siemens.Automation.Basics
{
    internal static class DlcResolverExceptions
    {
        public static DlcManagerException DlcDoesNotExposeService<T>(IDlc dlc)
        {
            return new DlcManagerException($"DLC '{dlc}' does not expose service '{typeof(T).FullName}'.");
        }

        public static DlcManagerException MultipleDlcsFound<T>(IDlc[] dlcs)
        {
            // Each DLC is quoted and joined, so two DLCs A and B read as "('A', 'B')".
            var dlcNames = string.Join(", ", dlcs.Select(dlc => $"'{dlc}'"));
            // Built from nameof, so the hint follows a rename of IResolver or GetAll.
            var getAllMethod = nameof(IResolver) + "." + nameof(IResolver.GetAll);

            return new DlcManagerException("Multiple DLCs (" + dlcNames + ") for service '" + typeof(T).FullName +
                                           "' found. Consider using " +
                                           getAllMethod + " if you need to get multiple DLCs for one service.");
        }

        public static DlcManagerException NoDlcsFound<T>()
        {
            return new DlcManagerException("No DLC found for service '" + typeof(T).FullName +
                                           "'. Verify that the DLC declares the fully qualified name of the service as InterfaceId in its meta defintition.");
        }

        public static DlcManagerException NoDlcWithServiceIdFound(string serviceId, DlcManagerException innerException)
        {
            // The manager's original exception is kept as the inner exception.
            return new DlcManagerException("DLC with service ID '" + serviceId + "' cannot be loaded.", innerException);
        }
    }
}
