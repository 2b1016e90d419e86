/*
 * Reads version information from a stream: the edition's version info, and the products for a
 * given list of data packages.
 */
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
    [PublicUse]
    public interface IVersionService
    {
        IEditionVersionInfo GetEditionVersionInfo(Stream stream);
        IList<IProductVersionInfo> GetProductsForPackages(IList<IDataPackage> packageList, Stream stream);
    }
}
