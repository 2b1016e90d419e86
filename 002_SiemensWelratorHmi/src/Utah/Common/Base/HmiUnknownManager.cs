using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    ///     The HMI unknown manager.
    /// </summary>
    // _______________________________________________________________________
    public class HmiUnknownManager
        : HmiObjectManager
    {
        /// <summary>
        /// Initializes a new instance of the HmiUnknownManager class.
        /// </summary>
        // ___________________________________________________________________
        public HmiUnknownManager()
            : base(typeof (HmiUnknown))
        {
        }

        /// <summary>
        /// Creates an instance of  HmiUnknown.
        /// </summary>
        /// <param name="data">The base object.</param>
        /// <param name="device"></param>
        /// <returns>An instance of HmiUnknown.</returns>
        // ___________________________________________________________________
        protected override HmiObject CreateBusinessLogic(ICoreObject data, IHmiObject device)
        {
            // always create one object
            return HmiUnknown.CreateHmiUnknown();
        }
    }
}
