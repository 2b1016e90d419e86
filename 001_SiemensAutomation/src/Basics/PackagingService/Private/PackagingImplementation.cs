/*
 * Adapts the utilities packaging base class to the platform packaging and generator interfaces.
 * Each interface call maps onto the base class, and parameters and streams are converted between
 * the types of the two libraries.
 */
using System;
using System.IO;
using Siemens.Automation.Utilities.PackagingService;


namespace Siemens.Automation.Basics.PackagingService.Private
{
    /// <summary>
    /// This is the internal implementation of the <see cref="IPackagingService"/>.
    /// It is derived from <see cref="PackagingImplementationBase"/>.
    /// </summary>
    internal class PackagingImplementation : PackagingImplementationBase, IPackagingService, IPackagingGenerator
    {

        /// <summary>
        /// Both constructors pass the parameters through GetInnerPackagingParameters, so even a
        /// null argument gives the base class a default parameter object.
        /// </summary>
        internal PackagingImplementation(Stream stream, PackagingParameter parameters, FileAccess access) 
        : base(stream,GetInnerPackagingParameters(parameters),access, null)
        {}

        internal PackagingImplementation(String packagePath, PackagingParameter parameters) 
        : base(packagePath,GetInnerPackagingParameters(parameters), null)
        {}

        #region Protected GetFiles
        string[] IPackagingService.GetFiles()
        {
            // A null filter is passed to the base class for the unfiltered listing.
            return base.GetFiles(null);
        }

        string[] IPackagingService.GetFiles(string filter)
        {
            // An empty filter is rejected as well, and it raises ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(filter))
            {
                throw new ArgumentNullException("filter", "The parameter filter is null or empty");
            }
            return base.GetFiles(filter);
        }
        #endregion

        #region Protected OpenStream
        Siemens.Automation.Basics.IO.PlatformStream IPackagingService.OpenStream(string entryName)
        {
            var utilityStream = base.OpenStream(entryName);
            // The base class returns a utilities stream, which is wrapped again as the platform
            // PlatformStream and keeps its IsClearText flag.
            return new Siemens.Automation.Basics.IO.PlatformStream(utilityStream, utilityStream.IsClearText);
        }
        #endregion

        #region Protected Exists
        bool IPackagingService.Exists(string entryName)
        {
            return base.Exists(entryName);
        }
        #endregion

        #region Protected AddFile
        void IPackagingGenerator.AddFile(string filename, Stream stream)
        {
            base.AddFile(filename, stream);
        }
        #endregion

        private static PackagingParameterBase GetInnerPackagingParameters(PackagingParameter parameters)
        {
            // Null gives a new default PackagingParameterBase; otherwise the wrapped Inner object
            // is used as it is.
            if (parameters == null)
            {
                return new PackagingParameterBase();
            }
            else
            {
                return parameters.Inner;
            }           
        }
    }
}
