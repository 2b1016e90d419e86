/*
 * Identifies one entry inside a container by a pair of indexes: which inner collection it belongs
 * to, and its position within that collection. The collection index is fixed at construction,
 * while the position can be shifted one step at a time. Equality, the hash and the text form all
 * read both values.
 */
namespace Siemens.Automation.Basics.Browsing
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Siemens.Automation.ComponentContracts;

    [SuppressMessage(
        "StyleCop.CSharp.DocumentationRules", 
        "SA1600:ElementsMustBeDocumented", 
        Justification = "This is private type and document is not necessary.")]
    internal sealed class ContainerItem : IContainerItem
    {
        /// <summary>
        /// Cache for external index.
        /// </summary>
        private readonly int m_CollectionIndex;

        /// <summary>
        /// Cache for internal index.
        /// </summary>
        private int m_BrowsableIndex;

        internal ContainerItem(int collectionIndex, int browsableIndex)
        {
            this.m_CollectionIndex = collectionIndex;
            this.m_BrowsableIndex = browsableIndex;
        }

        public int CollectionIndex
        {
            get
            {
                return this.m_CollectionIndex;
            }
        }

        public int BrowsableIndex
        {
            get
            {
                return this.m_BrowsableIndex;
            }
        }

        /// <summary>
        /// Equals and GetHashCode read the position, so shifting it changes both. An item stored as
        /// a key in a dictionary or set must not be shifted while it is stored there.
        /// </summary>
        public void IncrementBrowsableIndex()
        {
            this.m_BrowsableIndex++;
        }

        public void DecrementBrowsableIndex()
        {
            this.m_BrowsableIndex--;
        }

        public override bool Equals(object obj)
        {
            ContainerItem thatItem = obj as ContainerItem;

            if (thatItem == null)
            {
                return false;
            }

            // Two items are equal only when both indexes match. Null or an object of another type
            // gives false.
            return this.m_CollectionIndex == thatItem.m_CollectionIndex
                && this.m_BrowsableIndex == thatItem.m_BrowsableIndex;
        }

        public override int GetHashCode()
        {
            // The hash is the XOR of the two indexes. For example, (1,2) and (2,1) both hash to 3,
            // and Equals still tells them apart.
            return this.m_CollectionIndex.GetHashCode() ^ this.m_BrowsableIndex.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "CollectionIndex={0},BrowsableIndex={1}", this.m_CollectionIndex, this.m_BrowsableIndex);
        }
    }
}
