/*
 * Stores a product's data package list, reachable only through the explicit IProductDataVersion
 * property and null until assigned.
 */
using System.Collections.Generic;

namespace Siemens.Automation.Basics.VersionService
{
   internal class ProductDataVersion : IProductDataVersion
   {
      private IList<IDataPackage> m_DataPackages;

      #region IProductDataVersion Members

      IList<IDataPackage> IProductDataVersion.DataPackages
      {
         get { return m_DataPackages; }
         set { m_DataPackages = value; }
      }

      #endregion
   }
}
