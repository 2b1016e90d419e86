using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Lets a custom unique id be assigned to an object.
    /// </summary>
    [Private]
    public interface IUniqueIdContainer
    {
        /// <summary>
        /// Sets the unique Id
        /// </summary>
        void SetUniqueId(string customUniqueId);
    }
}
