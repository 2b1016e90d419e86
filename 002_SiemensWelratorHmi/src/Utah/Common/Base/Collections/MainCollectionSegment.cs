using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// This class represents a connected part of a hierarchical collection. If hierarchical
    /// related operations are executed on the collection this changes the parts usually
    /// denoted childs in a hierarchical collection.
    /// </summary>
    public class MainCollectionSegment : CollectionSegment
    {
        /// <summary>
        /// Offset of this segment within the parent's core collection. The parent wrapper can move
        /// it through StartIndex.
        /// </summary>
        private int m_StartIndex;
        /// <summary>
        /// Stored length. It is not derived from the core collection, so it changes only through
        /// SetLength.
        /// </summary>
        private int m_Length;

        internal MainCollectionSegment(HierarchicalCoreCollectionWrapper parentCollection,
            int startIndex, int length) : base(parentCollection)
        {
            m_StartIndex = startIndex;
            m_Length = length;
        }

        /// <summary>
        /// Yields true or false depending on whether this segment of the collection is a child segment or not.
        /// </summary>
        /// <remarks>
        /// A collection segment is a child segment if it is created via the ExpandRow method
        /// on a hierachical collection wrapper. Except for the first segment all segments create
        /// via the ExpandRow methods are child segments.
        /// </remarks>
        public override bool IsChildSegment
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override bool Contains(object value)
        {
            // Only items inside this segment's range count as contained, not every item in the
            // core collection.
            return (-1 < IndexOf(value));
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override int IndexOf(object value)
        {
            // Example: start 4, length 3; core index 5 gives 1, while core index 7 or 2 gives -1.
            int returnValue = AssociatedCollection.IndexOf(value) - m_StartIndex;
            return ((0 > returnValue) || (returnValue >= m_Length)) ? -1 : returnValue;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override void Insert(int index, object value)
        {
            // Insert does not update m_Length; the owner has to call SetLength afterwards.
            AssociatedCollection.Insert(m_StartIndex + index, value);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override void RemoveAt(int index)
        {
            AssociatedCollection.RemoveAt(m_StartIndex + index);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override object GetAt(int index)
        {
            return AssociatedCollection[m_StartIndex + index];
        }

        /// <summary>
        /// Yields the length of the segment.
        /// </summary>
        public override int Length
        {
            get
            {
                return m_Length;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public void SetLength(int value)
        {
            m_Length = value;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public int StartIndex
        {
            get
            {
                return m_StartIndex;
            }
            set
            {
                m_StartIndex = value;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override IList AssociatedCollection
        {
            // The main segment always views the parent's core collection itself, never a separate
            // child list.
            get
            {
                return ParentCollection.CoreCollection;
            }
        }
    }
}
