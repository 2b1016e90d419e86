/*
 * Mutable value that pairs a package id with a version. It counts as equal to any IDataPackage
 * whose two strings match ordinally, whatever class that package is. The interface members forward
 * to the public properties, and both properties start as empty strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
   [PublicUse]
   public class DataPackage : IDataPackage, IEquatable<IDataPackage>
   {
      public String Version
      {
         get;
         set;
      }

      public String PackageID
      {
         get;
         set;
      }

      #region IDataPackage Members

      string IDataPackage.Version
      {
         get { return Version; }
         set { Version = value; }
      }

      string IDataPackage.PackageID
      {
         get { return PackageID; }
         set { PackageID = value; }
      }

      #endregion
      #region DataPackage Constructor
      public DataPackage()
      {
         this.Version = string.Empty;
         this.PackageID = string.Empty;
      }
      #endregion


      #region IEquatable<IDataPackage> Members

      bool IEquatable<IDataPackage>.Equals(IDataPackage other)
      {
         if (other == null)
         {
            return false;
         }

         // The package id is compared first, and the version only when the ids match.
         if (String.CompareOrdinal(other.PackageID, PackageID) != 0)
         {
            return false;
         }

         return(String.CompareOrdinal(other.Version, Version) == 0);
      }

      #endregion	

      public override int GetHashCode()
      {
         // XOR of the two string hashes, which matches the ordinal equality;
         // DataPackageEqualityComparer computes the same value, because XOR does not depend on
         // order.
         return Version.GetHashCode() ^ PackageID.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         // An object that is not an IDataPackage becomes null here and so compares unequal.
         return ((IEquatable<IDataPackage>)this).Equals(obj as IDataPackage);
      }

   }
}
