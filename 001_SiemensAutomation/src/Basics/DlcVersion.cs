using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Version of a DLC as read from its meta info (Major.Minor.Build.Revision).
    /// A version with a negative part stands for "the newest version".
    /// </summary>
    [PublicUse]
    [Serializable]
    public sealed class DlcVersion : IComparable<DlcVersion>
    {
        private readonly int m_Major;
        private readonly int m_Minor;
        private readonly int m_Build;
        private readonly int m_Revision;

        /// <summary>
        /// Creates a version that stands for the newest version of a DLC.
        /// </summary>
        public DlcVersion()
            : this(-1, -1, -1, -1)
        {
        }

        /// <summary>
        /// Creates a version from its four parts.
        /// </summary>
        public DlcVersion(int major, int minor, int build, int revision)
        {
            m_Major = major;
            m_Minor = minor;
            m_Build = build;
            m_Revision = revision;
        }

        /// <summary>
        /// True if any part of the version is negative, i.e. the version stands for the newest one.
        /// </summary>
        public bool IsNegative()
        {
            return m_Major < 0 || m_Minor < 0 || m_Build < 0 || m_Revision < 0;
        }

        /// <summary>
        /// Compares part by part, major first.
        /// </summary>
        public int CompareTo(DlcVersion other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }
            int result = m_Major.CompareTo(other.m_Major);
            if (result == 0) result = m_Minor.CompareTo(other.m_Minor);
            if (result == 0) result = m_Build.CompareTo(other.m_Build);
            if (result == 0) result = m_Revision.CompareTo(other.m_Revision);
            return result;
        }

        /// <summary>
        /// Two versions are equal if all four parts are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            DlcVersion other = obj as DlcVersion;
            return !ReferenceEquals(other, null) && CompareTo(other) == 0;
        }

        /// <summary>
        /// Hash over the four parts.
        /// </summary>
        public override int GetHashCode()
        {
            return ((m_Major * 397 ^ m_Minor) * 397 ^ m_Build) * 397 ^ m_Revision;
        }

        /// <summary>
        /// The version as "Major.Minor.Build.Revision".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", m_Major, m_Minor, m_Build, m_Revision);
        }

        /// <summary>Equality of two versions (null equals null).</summary>
        public static bool operator ==(DlcVersion left, DlcVersion right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        /// <summary>Inequality of two versions.</summary>
        public static bool operator !=(DlcVersion left, DlcVersion right)
        {
            return !(left == right);
        }

        /// <summary>True if <paramref name="left"/> is newer than <paramref name="right"/>.</summary>
        public static bool operator >(DlcVersion left, DlcVersion right)
        {
            return !ReferenceEquals(left, null) && left.CompareTo(right) > 0;
        }

        /// <summary>True if <paramref name="left"/> is older than <paramref name="right"/>.</summary>
        public static bool operator <(DlcVersion left, DlcVersion right)
        {
            return ReferenceEquals(left, null) ? !ReferenceEquals(right, null) : left.CompareTo(right) < 0;
        }
    }
}
