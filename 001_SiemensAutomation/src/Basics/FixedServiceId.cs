using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Fixed numeric id of a DLC service, read from the meta info as a hex value such as 0x000F0012.
    /// It stays the same between installations, so it can be persisted instead of the service id.
    /// </summary>
    [PublicUse]
    [Serializable]
    public struct FixedServiceId : IEquatable<FixedServiceId>
    {
        /// <summary>
        /// The id of a service that has no fixed id (-1).
        /// </summary>
        public static readonly FixedServiceId InvalidFixedServiceId = new FixedServiceId(-1);

        private readonly int m_Id;

        /// <summary>
        /// Creates the fixed id <paramref name="id"/>.
        /// </summary>
        public FixedServiceId(int id)
        {
            m_Id = id;
        }

        /// <summary>
        /// The numeric id.
        /// </summary>
        public int Id
        {
            get { return m_Id; }
        }

        /// <summary>Equality by numeric id.</summary>
        public bool Equals(FixedServiceId other)
        {
            return m_Id == other.m_Id;
        }

        /// <summary>Equality by numeric id.</summary>
        public override bool Equals(object obj)
        {
            return obj is FixedServiceId && Equals((FixedServiceId)obj);
        }

        /// <summary>Hash of the numeric id.</summary>
        public override int GetHashCode()
        {
            return m_Id;
        }

        /// <summary>Equality by numeric id.</summary>
        public static bool operator ==(FixedServiceId left, FixedServiceId right)
        {
            return left.Equals(right);
        }

        /// <summary>Inequality by numeric id.</summary>
        public static bool operator !=(FixedServiceId left, FixedServiceId right)
        {
            return !left.Equals(right);
        }
    }
}
