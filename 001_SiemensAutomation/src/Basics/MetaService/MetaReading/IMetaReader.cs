using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// Reads the meta files of a service into one descriptor.
    /// </summary>
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.Basics.MetaService.MetaReading.Private.MetaReader")]
    internal interface IMetaReader : System.IDisposable
    {
        /// <summary>
        /// Reads and merges all meta files.
        /// </summary>
        IMetaDescriptor ReadMeta();
    }
}
