/*
 * Holds a product's id, display name, installation display version and data versions, all read and
 * written only through explicit IProductVersionInfo members.
 */
using System.Collections.Generic;

namespace Siemens.Automation.Basics.VersionService
{
   internal class ProductVersionInfo : IProductVersionInfo
   {
      private string m_ProductID = string.Empty;
      private string m_ProductDisplayName = string.Empty;
      private string m_InstallationDisplayVersion = string.Empty;
      /// <summary>
      /// Null until assigned, while the string fields start empty. The setter keeps the given list
      /// reference, so the caller and this object share one list.
      /// </summary>
      private List<IProductDataVersion> m_DataVersions;

      #region IProductVersionInfo Members

      string IProductVersionInfo.ProductID
      {
         get { return m_ProductID; }
         set { m_ProductID = value; }
      }

      string IProductVersionInfo.ProductDisplayName
      {
         get { return m_ProductDisplayName; }
         set { m_ProductDisplayName = value; }
      }

      string IProductVersionInfo.InstallationDisplayVersion
      {
         get { return m_InstallationDisplayVersion; }
         set { m_InstallationDisplayVersion = value; }
      }

      List<IProductDataVersion> IProductVersionInfo.DataVersions
      {
         get { return m_DataVersions; }
         set { m_DataVersions = value; }
      }
      #endregion
   }
}
