/*
 * Compares IDataPackage values by ordinal package id and version, for hashed collections and
 * lookups, whatever class implements the interface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
   [PublicUse]
   public class DataPackageEqualityComparer : IEqualityComparer<IDataPackage>
   {
      #region IEqualityComparer<IDataPackage> Members

      public bool Equals(IDataPackage x, IDataPackage y)
      {
         // Covers the same instance and two nulls, which count as equal; a single null is unequal
         // below.
         if(ReferenceEquals(x, y))
         {
            return true;
         }

         if(x == null || y == null)
         {
            return false;
         }

         if (String.CompareOrdinal(x.PackageID, y.PackageID) != 0)
         {
            return false;
         }

         return (String.CompareOrdinal(x.Version, y.Version) == 0);
      }

      public int GetHashCode(IDataPackage obj)
      {
         // Null hashes to 0; otherwise this is the same XOR as DataPackage.GetHashCode.
         return obj == null
            ? 0
            : obj.PackageID.GetHashCode() ^ obj.Version.GetHashCode();
      }
      #endregion
   }
}
