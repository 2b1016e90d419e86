/*
 * Enumerates an IBrowsableCollection by index, reading Count and the indexer again on each step
 * instead of copying the items.
 */
namespace Siemens.Automation.Basics.Browsing {
    using System;
    using System.Collections;

    internal class BrowsableCollectionEnumerator : IEnumerator {
        private readonly IBrowsableCollection m_Collection;
        /// <summary>
        /// -1 means the enumerator is before the first item.
        /// </summary>
        private int m_Index = -1;

        internal BrowsableCollectionEnumerator(IBrowsableCollection collection) {
            m_Collection = collection ?? throw new ArgumentNullException("collection");
        }

        #region IEnumerator Members

        void IEnumerator.Reset() {
            m_Index = -1;
        }

        object IEnumerator.Current {
            get {
                // Returns null instead of throwing before the first MoveNext or past the end.
                if (m_Index == -1 || m_Index >= m_Collection.Count) {
                    return null;
                } else {
                    return m_Collection[m_Index];
                }
            }
        }

        bool IEnumerator.MoveNext() {
            // With Count 2, the third call sets the index to 2 and returns false.
            ++m_Index;

            return m_Index < m_Collection.Count;
        }

        #endregion
    }
}
