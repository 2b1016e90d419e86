using Siemens.Automation.ComponentContracts;
using Siemens.Automation.MetaService;
using System;
using System.Reflection;

namespace Siemens.Automation.Basics.MetaService
{
    /// <summary>
    /// The IgnoringResolver is used to prevent DTD processing.
    /// It shall be assigned to the MetaXml Reader Settings and will be processed
    /// after the ReaderSelector.
    /// </summary>
    [Private]
    public sealed class IgnoringResolver : MetaXmlResolver
    {
        /// <summary>
        /// This method ignores the location of meta files relatively to their DTD
        /// </summary>
        /// <returns>null</returns>
        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            // Returning null resolves no external location, so a referenced DTD path is never
            // followed.
            return null;
        }

        /// <summary>
        /// Ignores the meta DTD file
        /// </summary>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            // No entity stream is supplied, so DTD content is never loaded.
            return null;
        }

        /// <summary>
        /// Set Credentials
        /// </summary>
        public override System.Net.ICredentials Credentials
        {
            // Credentials are meaningless when nothing is fetched, so setting them fails loudly.
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Set the assembly that contains the current resource
        /// </summary>
        /// <param name="currentResourceAssembly">An assembly</param>
        internal override void SetCurrentResourceAssembly(Assembly currentResourceAssembly)
        {
            // do nothing by default
        }
    }
}
