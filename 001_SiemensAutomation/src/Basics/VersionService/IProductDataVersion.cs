/*
 * Holds the settable list of data packages that belong to one product data version.
 */
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
    [PublicUse]
    public interface IProductDataVersion
    {
        IList<IDataPackage> DataPackages { get; set; }
    }
}
