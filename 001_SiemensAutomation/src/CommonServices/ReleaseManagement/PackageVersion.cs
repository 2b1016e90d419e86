/*
 * Holds a five-part numeric version read from dot-separated text such as 1.2.3.4.5 and exposes
 * each part as a property. The parts live in one fixed-length array that parsing, formatting,
 * hashing, cloning, ordering and equality all walk in the same index order, so index zero is the
 * most significant part. The relational operators go through CompareTo and the equality operators
 * through Equals, with null ranking below every instance and equal only to null.
 */
namespace Siemens.Automation.CommonServices.ReleaseManagement
{
    using System;
    using System.Text;
    using System.Globalization;

    using Siemens.Automation.ComponentContracts;

    [Serializable()]
    [PublicUse()]
    public sealed class PackageVersion :
        ICloneable,
        IComparable<PackageVersion>,
        IEquatable<PackageVersion>
    {
        /// <summary>
        /// Parts in the order major, minor, build, revision, compatible; only the constructor and
        /// Clone write to them.
        /// </summary>
        private readonly int[] m_Versions = new int[s_VersionLength];
        private const int s_VersionLength = 5;
        private const char s_VersionSeparator = '.';
        /// <summary>
        /// Per-position weights for GetHashCode, indexed modulo the table length.
        /// </summary>
        private static readonly int[] s_Hashfactors = { 3, 85, 7131, 603329, 50859007 };

        public int MajorVersion
        { get { return m_Versions[0]; } }

        public int MinorVersion
        { get { return m_Versions[1]; } }

        public int Build
        { get { return m_Versions[2]; } }

        public int Revision
        { get { return m_Versions[3]; } }

        public int CompatibleVersion
        { get { return m_Versions[4]; } }

        public PackageVersion(string versionString)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(versionString))
            {
                throw new ArgumentNullException(nameof(versionString));
            }

            var stringVersions = versionString.Split(s_VersionSeparator);
            if (stringVersions.Length != s_VersionLength)
            {
                throw new ArgumentException(string.Format("Version string must contain a {0} digit version.", s_VersionLength), nameof(versionString));
            }

            // convert strings to integers.
            for (var i = 0; i < m_Versions.Length; i++)
            {
                // A non-numeric field makes int.Parse throw FormatException, and one beyond int
                // range throws OverflowException; a signed field like -1 parses and is refused
                // below.
                var version = int.Parse(
                    stringVersions[i], 
                    CultureInfo.InvariantCulture);
                if (version < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(versionString));
                }

                m_Versions[i] = version;
            }
        }

        /// <summary>
        /// Used by Clone, which fills the array itself.
        /// </summary>
        private PackageVersion()
        {
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // Puts the separator before every part but the first, giving the same five-field form
            // the constructor reads.
            var needSeparator = false;
            foreach (var version in m_Versions)
            {
                if (needSeparator)
                {
                    stringBuilder.Append(s_VersionSeparator);
                }

                needSeparator = true;
                stringBuilder.Append(version);
            }

            return stringBuilder.ToString();
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            if (obj.GetType() != typeof(PackageVersion))
            {
                return false;
            }

            return Equals((PackageVersion)obj);
        }

        public override int GetHashCode()
        {
            var result = 0;

            for (var i = 0; i < m_Versions.Length; i++)
            {
                // Weighted sum of parts: 1.0.0.0.0 hashes to 3 and 0.1.0.0.0 to 85, so moving a
                // value to another position changes the hash.
                result += s_Hashfactors[i % s_Hashfactors.Length] * m_Versions[i].GetHashCode();
            }

            return result;
        }

        public static bool operator ==(PackageVersion v1, PackageVersion v2)
        {
            // The casts to object keep the null checks from calling this operator again.
            return null == (object)v1 ? null == (object)v2 : v1.Equals(v2);
        }

        public static bool operator !=(PackageVersion v1, PackageVersion v2)
        {
            return !(v1 == v2);
        }

        public static bool operator >(PackageVersion v1, PackageVersion v2)
        {
            return v2 < v1;
        }

        public static bool operator <(PackageVersion v1, PackageVersion v2)
        {
            // A null left side is below any non-null right side; otherwise CompareTo decides, and
            // it returns 1 for a null right side.
            return v1 == null ? v2 != null : v1.CompareTo(v2) < 0;
        }

        public static bool operator >=(PackageVersion v1, PackageVersion v2)
        {
            return v2 <= v1;
        }

        public static bool operator <=(PackageVersion v1, PackageVersion v2)
        {
            // A null left side is less than or equal to anything, another null included.
            return v1 == null || v1.CompareTo(v2) <= 0;    
        }

        #region ICloneable
        public object Clone()
        {
            var version = new PackageVersion();
            // Copies the values into the new instance's own array, so the two share no storage.
            Array.Copy(m_Versions, version.m_Versions, s_VersionLength);
            return version;
        }
        #endregion

        #region IComparable
        public int CompareTo(PackageVersion other)
        {
            if (null == other)
            {
                return 1;
            }

            // Stops at the first differing part: 1.2.3.4.5 against 1.3.0.0.0 returns -1 at the
            // minor part.
            for (var i = 0; i < m_Versions.Length; i++)
            {
                if (m_Versions[i] < other.m_Versions[i])
                {
                    return -1;
                }

                if (m_Versions[i] > other.m_Versions[i])
                {
                    return 1;
                }
            }

            return 0;
        }
        #endregion

        #region IEquatable
        public bool Equals(PackageVersion other)
        {
            if (null == other)
            {
                return false;
            }

            // True only when all five parts match, which agrees with CompareTo returning 0.
            for (var i = 0; i < m_Versions.Length; i++)
            {
                if (m_Versions[i] != other.m_Versions[i])
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
