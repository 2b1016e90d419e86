using System;
using System.Xml.Schema;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// Settings of a meta reader: the schemas to validate with and the readers of the service parts.
    /// </summary>
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.Basics.MetaService.MetaReading.Private.MetaReaderSettings")]
    internal interface IMetaReaderSettings
    {
        /// <summary>
        /// Adds the schema of <paramref name="targetNamespace"/>, an embedded resource of an assembly.
        /// </summary>
        void AddSchema(string targetNamespace, string assemblyName, string resourceId);

        /// <summary>
        /// Adds the reader of the service part with the root element <paramref name="serviceRootNode"/>.
        /// </summary>
        void AddServiceReader(string serviceRootNode, IServiceMetaReader serviceMetaReader);

        /// <summary>
        /// Sets the reader of the package container element.
        /// </summary>
        void SetPackageContainerReader(string packageContainerNode, IServiceMetaReader packageContainerReader);

        /// <summary>
        /// Raised for each schema validation problem.
        /// </summary>
        event EventHandler<ValidationEventArgs> ValidationEventHandler;
    }
}
