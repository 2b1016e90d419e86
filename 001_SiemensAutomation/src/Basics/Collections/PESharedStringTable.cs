using System.Collections.Generic;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections
{
    /// <summary>
    /// PESharedStringTable; Special string pool for StreamManipulator API - needed to reduce memory usage
    /// </summary>
    [PublicUse]
    public sealed class PESharedStringTable : IEnumerable<string>
    {
        /// <summary>
        /// Each entry maps a string to itself so that a lookup returns the stored instance, which
        /// callers then share.
        /// </summary>
        private Generic.PEDictionary<string, string> m_StringDictionary;

		/// <summary>
		/// Initializes a new instance of the PESharedStringTable class with the default initial capacity.
		/// </summary>
        public PESharedStringTable()
        {
            m_StringDictionary = new Generic.PEDictionary<string, string>();
        }

		/// <summary>
		/// Initializes a new instance of the PESharedStringTable class with the given capacity.
		/// </summary>
        /// <param name="capacity">The initial number of elements that the PESharedStringTable can contain.</param>
        public PESharedStringTable(int capacity)
        {
            m_StringDictionary = new Generic.PEDictionary<string, string>(capacity);
        }

        #region Properties
        /// <summary>
        /// PESharedStringTable Count
        /// </summary>
        public int Count
        {
            get
            {
                // Every access locks this instance, so concurrent ShareString calls cannot both
                // add the same key.
                lock (this)
                {
                    return m_StringDictionary.Count;
                }
            }
        }
        #endregion

        #region IEnumerable<string> Members
        System.Collections.Generic.IEnumerator<string> System.Collections.Generic.IEnumerable<string>.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IEnumerator Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// PESharedStringTable ShareString
        /// </summary>
        public string ShareString(string str)
        {
            if (null == str)
                return null;

            lock (this)
            {
                string existing;
                // Returning the stored instance lets equal strings from many callers point to one
                // object.
                if (m_StringDictionary.TryGetValue(str, out existing))
                    return existing;

                // When the runtime already holds an interned copy, that copy is stored, so the
                // table does not keep another duplicate.
                string interned = string.IsInterned(str);
                if (null != interned)
                {
                    str = interned;
                }

                m_StringDictionary.Add(str, str);
                return str;
            }
        }
        #endregion

        #region Private Methods
        private System.Collections.Generic.IEnumerator<string> GetEnumerator()
        {
            // The lock is held for the whole enumeration, so other threads block until the
            // enumerator finishes or is disposed.
            lock (this)
            {
                foreach (string value in m_StringDictionary.Keys)
                    yield return value;
            }
        }
        #endregion
    }
}
