using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.SplashScreen;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface must be implemented directly by each dlc which will be loaded.
    /// </summary>
    [PublicImplements]
    public interface IDlcLegacy
    {
        /// <summary>
        /// Produces the instance for another working context when a loaded DLC is reused by cloning
        /// instead of being loaded anew.
        /// </summary>
        IDlcLegacy Clone(IWorkingContext workingContext);

        /// <summary>
        /// Gets the preDetachResult
        /// Returning only possible values ObjectsModified or CanClose
        /// </summary>
        PreDetachResults CanUnload { get;}

        /// <summary>
        /// Returns the CLR class name.
        /// </summary>
        string ClassName { get; }

    }
}
