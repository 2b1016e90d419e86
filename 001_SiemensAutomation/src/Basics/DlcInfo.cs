/*
 * An immutable record of one DLC, taken for snapshots. Id is the DLC's hash code and later serves
 * as its graph node id. ServiceId is empty when no meta info is given, and a null dlc throws.
 */
using System;

namespace Siemens.Automation.Basics
{
   internal struct DlcInfo
   {
      private readonly int m_Id;
      private readonly string m_ServiceId;
      private readonly string m_ClassName;
      private readonly Type m_Type;

      public DlcInfo(IDlcMetaInfo metaInfo, IDlc dlc)
      {
         m_Id = dlc.GetHashCode();
         m_ServiceId = metaInfo == null ? string.Empty : metaInfo.ServiceId;
         m_ClassName = dlc.ClassName;
         m_Type = dlc.GetType();
      }

      public int Id
      {
         get { return m_Id; }
      }

      public string ServiceId
      {
         get { return m_ServiceId; }
      }

      public string ClassName
      {
         get { return m_ClassName; }
      }

      public Type Type
      {
         get { return m_Type; }
      }
   }
}
