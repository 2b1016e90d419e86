#region Using

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Service which provides access to project compatibility.
    /// </summary>
    public class CompatibilityService : DlcBase, ICompatibilityService
    {
        #region IDlc

        /// <summary>
        /// Returns this instance for <see cref="ICompatibilityService"/>, otherwise null.
        /// </summary>
        /// <param name="serviceType">the requested service type</param>
        public override object DoGetService(System.Type serviceType)
        {
            // Only ICompatibilityService is served; other types return null.
            if (serviceType == typeof(ICompatibilityService))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Create a new DLC (CompatibilityService).
        /// </summary>
        public override Automation.Basics.IDlc DoCreateClone()
        {
            return new CompatibilityService();
        }

        #endregion

        bool ICompatibilityService.TryEnableV14Sp1FeatureSet()
        {
            // The cast throws if the loaded service does not implement the service-pack interface.
            var restrictionService = (global::Siemens.Automation.CommonServices.ReleaseManagement.IProjectCompatibilityForServicePack)((Automation.Basics.IDlc)this).WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ReleaseManagement.ServicePackProjectCompatibilityService", true);
            if (restrictionService.TryEnableServicePackFeatureSet(new System.Version(14, 0, 1, 0)))
            {
                return true;
            }
            return false;
        }
    }
}
