/*
 * Enumerates the direct children of one navigation node and yields only those the given filter
 * selects. The outer type only captures the node and the filter. Each GetEnumerator call wraps a
 * fresh child enumerator of the node in a FilteredEnumerator, so several enumerations can run
 * independently.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class FilteredNodeEnumerable : IEnumerable<TreeNodeBase>
    {

        /// <summary>
        /// Forwards Current, Reset and Dispose to the wrapped enumerator and adds filtering only in
        /// MoveNext.
        /// </summary>
        private sealed class FilteredEnumerator : IEnumerator<TreeNodeBase>
        {
            private IEnumerator<TreeNodeBase> m_BaseEnumerator;
            private ISettingServiceNodeFilter m_NodeFilter;

            #region Private CTOR
            private FilteredEnumerator()
            {
                // empty
            }
            #endregion

            #region Internal CTOR
            internal FilteredEnumerator(IEnumerator<TreeNodeBase> baseEnumerator, ISettingServiceNodeFilter nodeFilter)
            {
                m_BaseEnumerator = baseEnumerator;
                m_NodeFilter = nodeFilter;
            }
            #endregion


            #region IEnumerator<TreeNodeBase> Members

            public TreeNodeBase Current
            {
                get { return m_BaseEnumerator.Current; }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Disposing twice does nothing more, because the reference is cleared after the first
            /// call.
            /// </summary>
            public void Dispose()
            {
                if (m_BaseEnumerator != null)
                {
                    m_BaseEnumerator.Dispose();
                    m_BaseEnumerator = null;
                }
            }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get { return m_BaseEnumerator.Current; }
            }

            /// <summary>
            /// Advances the base enumerator until a child passes SelectNode or the children run
            /// out, so rejected nodes are never seen; e.g. with children A, B, C where only C is
            /// selected, the first call steps over A and B and returns true at C, and the next call
            /// returns false.
            /// </summary>
            public bool MoveNext()
            {
                bool moveSuccess;
                do
                {
                    moveSuccess = m_BaseEnumerator.MoveNext();
                } while (moveSuccess && (! m_NodeFilter.SelectNode(m_BaseEnumerator.Current)));

                return moveSuccess;
            }

            /// <summary>
            /// After Reset, the next MoveNext filters again from the first child.
            /// </summary>
            public void Reset()
            {
                m_BaseEnumerator.Reset();
            }

            #endregion
        }

        private NavigationTreeNode m_BaseNode;
        private ISettingServiceNodeFilter m_NodeFilter;

        #region Internal Factory Function
        internal static FilteredNodeEnumerable GetEnumerable(NavigationTreeNode baseNode, ISettingServiceNodeFilter nodeFilter)
        {
            return new FilteredNodeEnumerable(baseNode, nodeFilter);
        }
        #endregion

        #region Private CTOR
        private FilteredNodeEnumerable(NavigationTreeNode baseNode, ISettingServiceNodeFilter nodeFilter)
        {
            m_BaseNode = baseNode;
            m_NodeFilter = nodeFilter;
        }
        #endregion

        #region IEnumerable<TreeNodeBase> Members

        IEnumerator<TreeNodeBase> IEnumerable<TreeNodeBase>.GetEnumerator()
        {
            return new FilteredEnumerator(m_BaseNode.GetEnumerator(), m_NodeFilter);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(m_BaseNode.GetEnumerator(), m_NodeFilter);
        }

        #endregion
    }
}
