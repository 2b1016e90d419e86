using System;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.MetaService.Private
{
    /// <summary>
    /// This is the base class for <see cref="MetaAccess"/>. It implements helper methods of <see cref="IPackagingService"/>
    /// to access the underlying packaging container.
    /// </summary>
    /// <remarks>
    /// This is an internal base class.
    /// </remarks>
    [Private]
    public abstract class MetaAccessBase
    {
        /// <summary>
        /// A pattern to identify all XML files in the Meta Service.
        /// </summary>
        private const string XmlPattern = "*.xml";

        /// <summary>
        /// Flag is set if <see cref="MetaAccessBase.Dispose()"/> was called.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// The name of the associated service.
        /// </summary>
        private readonly string m_ServiceName;

        /// <summary>
        /// The underlying packaging container.
        /// </summary>
        private IValidatingPackagingService m_PackagingContainer;

        /// <summary>
        /// Creates a new instance of the <see cref="MetaAccessBase"/>.
        /// </summary>
        /// <param name="serviceName">The unique service name that is associated with this instance.</param>
        /// <param name="packagingService">The packaging container providing access to the Meta Service package.</param>
        internal MetaAccessBase(string serviceName, IValidatingPackagingService packagingService)
        {
            // The packaging container is owned by this instance and is disposed in Dispose.
            this.m_ServiceName = serviceName;
            this.m_PackagingContainer = packagingService;
        }

        /// <summary>
        /// A unique service name that can be used to identify a service.
        /// In most cases this is the same as a name of a Meta Data Service component package.
        /// It should only differ (normally be longer) if for example multible versions of a service
        /// are used at the same time.
        /// </summary>
        protected string ServiceName
        {
            get
            {
                return this.m_ServiceName;
            }
        }

        /// <summary>
        /// Enumerates all files that match the filter term "*.xml".
        /// </summary>
        /// <returns>An array with all files matching the filter term. If no files match an empty array is returned.</returns>
        protected string[] GetFiles()
        {
            // Every accessor checks the flag first, because Dispose clears the container
            // reference. Without the check, a call after Dispose would fail with a null reference
            // instead of this message.
            if (m_Disposed)
            {
                throw new InvalidOperationException("MetaAcces is closed");
            }
            // The cast selects the pattern overload of IPackagingService, so only entries matching
            // "*.xml" are listed.
            return ((IPackagingService)this.m_PackagingContainer).GetFiles(XmlPattern);
        }

        /// <summary>
        /// Determines whether a file exists in the underlying packaging container.
        /// </summary>
        /// <param name="filename">The name of the file to check.</param>
        /// <returns>True if the file exists. False otherwise.</returns>
        protected bool Exists(string filename)
        {
            if (m_Disposed)
            {
                throw new InvalidOperationException("MetaAcces is closed");
            }
            return this.m_PackagingContainer.Exists(filename);
        }

        /// <summary>
        /// Opens a file stream of a file stored in the underlying packaging container.
        /// </summary>
        /// <param name="filename">The name of the file to open for read access.</param>
        /// <returns>A stream to read the file.</returns>
        protected PlatformStream Open(string filename)
        {
            if (m_Disposed)
            {
                throw new InvalidOperationException("MetaAcces is closed");
            }
            return this.m_PackagingContainer.OpenStream(filename);
        }

        /// <summary>
        /// Used to verify whether all files stored in the packages are still intact.
        /// </summary>
        /// <returns>The result of the integrity check.</returns>
        protected IIntegrityCheckResult ValidateIntegrity()
        {
            if (m_Disposed)
            {
                throw new InvalidOperationException("MetaAcces is closed");
            }
            // Delegates to the container; what is checked depends on the container implementation.
            return this.m_PackagingContainer.ValidateIntegrity();
        }

        /// <summary>
        /// Dispose the underlying packaging container
        /// </summary>
        protected void Dispose()
        {
            // The flag is set before the container is disposed, so the accessors are refused from
            // this point on.
            this.m_Disposed = true;
            this.m_PackagingContainer.Dispose();
            this.m_PackagingContainer = null;
        }
    }
}
