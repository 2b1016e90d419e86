using System;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
    /// <summary>
    /// This structure represents an immutable key for a package consisting of a package name and a package version.
    /// </summary>
    internal struct PackageKey : IComparable<PackageKey>
    {
        /// <summary>
        /// The package name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The package version.
        /// </summary>
        private string m_Version;

        internal string Name
        {
            get
            {
                return m_Name;
            }
        }

        internal string Version
        {
            get
            {
                return m_Version;
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="PackageKey"/>.
        /// </summary>
        /// <param name="name">The package name.</param>
        /// <param name="version">The package version.</param>
        internal PackageKey(string name, string version)
        {
            // Only the constructor assigns the fields, so a key never changes after creation.
            m_Name = name;
            m_Version = version;
        }


        #region IComparable<PackageKey> Members

        /// <summary>
        /// Orders by name first, then by version, using culture-sensitive string comparison. So
        /// "1.10" sorts before "1.9". Both fields must be non-null: a default key has null fields
        /// and comparing it throws.
        /// </summary>
        int IComparable<PackageKey>.CompareTo(PackageKey other)
        {
            var name = m_Name.CompareTo(other.m_Name);
            if (name == 0)
            {
                name = m_Version.CompareTo(other.m_Version);
            }
            return name;
        }

        #endregion
    }
}
