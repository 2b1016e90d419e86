/*
 * Holds an edition display version, which internal code sets and the interface exposes read-only.
 * It starts as an empty string, and the type is marked serializable.
 */
using System;


namespace Siemens.Automation.Basics.VersionService
{
   [Serializable()]
   internal class EditionVersionInfo : IEditionVersionInfo
   {
      private string m_EditionDisplayVersion = string.Empty;
      internal string EditionDisplayVersion
      {
         get { return m_EditionDisplayVersion; }
         set { m_EditionDisplayVersion = value; }
      }

      #region IEditionVersionInfo Members

      string IEditionVersionInfo.EditionDisplayVersion
      {
         get { return EditionDisplayVersion; }
      }
      #endregion
   } // class
}
