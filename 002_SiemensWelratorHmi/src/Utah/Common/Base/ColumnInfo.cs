/*
 * Holds a column's width and priority plus an add flag, and compares two instances by width and
 * priority only, so AddColumn never affects equality or hashing.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public struct ColumnInfo : IEquatable<ColumnInfo>
    {
        public int Width { get; set; }
        public short Priority { get; set; }
        public bool AddColumn { get; set; }

        public ColumnInfo(int width, short priority, bool addIfNotExist = false)
            : this()
        {
            this.Width = width;
            this.Priority = priority;
            this.AddColumn = addIfNotExist;
        }

        public override bool Equals(object obj)
        {
            // Null and boxed values of other types fail this test and compare unequal.
            if (!(obj is ColumnInfo))
            {
                return false;
            }
            return ((IEquatable<ColumnInfo>)this).Equals((ColumnInfo)obj);
        }

        public override int GetHashCode()
        {
            // Width 100 with priority 2 gives 100 + 2400 = 2500. Width 1300 with priority 1 also
            // gives 2500, so distinct pairs can share a hash.
            return this.Width + 1200 * this.Priority;
        }

        bool IEquatable<ColumnInfo>.Equals(ColumnInfo other)
        {
            return this == other;
        }

        public static bool operator ==(ColumnInfo thisObject, ColumnInfo other)
        {
            return thisObject.Priority == other.Priority &&
                   thisObject.Width == other.Width;
        }

        public static bool operator !=(ColumnInfo thisObject, ColumnInfo other)
        {
            return !(thisObject == other);
        }
    }
}
