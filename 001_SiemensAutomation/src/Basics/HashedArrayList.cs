/*
 * Extends ArrayList so that Contains and IndexOf switch from linear scans to a dictionary lookup
 * once the list holds 100 or more elements. The dictionary maps each value to the index of its
 * first occurrence and is built lazily on the first lookup. Later lookups index only elements
 * appended since then, tracked by m_FirstIndexNotInDictionary. The overridden mutations that can
 * move or replace existing elements discard the dictionary, so the next lookup rebuilds it from
 * index 0, while appends at the end keep it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public class HashedArrayList : ArrayList
    {
        public HashedArrayList()
        {
        }

        public HashedArrayList(ICollection collection)
            : base(collection)
        {
        }

        public HashedArrayList(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Replacing an element can change where a value first occurs, so the dictionary is dropped
        /// before the write.
        /// </summary>
        public override object this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                DeleteIndexDictionary();
                base[index] = value;
            }
        }

        public override void Clear()
        {
            base.Clear();
            DeleteIndexDictionary();
        }

        /// <summary>
        /// The copy starts without a dictionary and builds its own on its first lookup.
        /// </summary>
        public override object Clone()
        {
            return new HashedArrayList(this);
        }

        /// <summary>
        /// Builds or extends the index first; if the list is still below the threshold, the
        /// dictionary stays null and the base linear search answers.
        /// </summary>
        public override bool Contains(object item)
        {
            bool result = false;

            CreateOrUpdateIndexDictionaryIfNecessary();

            if (m_IndexDictionary != null)
            {
                object key = GetDictionaryKey(item);
                result = m_IndexDictionary.ContainsKey(key);
            }
            else
            {
                result = base.Contains(item);
            }

            return result;
        }

        /// <summary>
        /// Matches the base result because the dictionary stores only the first occurrence of each
        /// value; returns -1 when the value is absent.
        /// </summary>
        public override int IndexOf(object value)
        {
            int result = -1;

            CreateOrUpdateIndexDictionaryIfNecessary();

            if (m_IndexDictionary != null)
            {
                object key = GetDictionaryKey(value);
                int index;
                if (m_IndexDictionary.TryGetValue(key, out index))
                    result = index;
            }
            else
            {
                result = base.IndexOf(value);
            }

            return result;
        }

        public override void Insert(int index, object value)
        {
            // Inserting at Count appends, so existing indexes stay valid and the dictionary is
            // kept, with the new tail indexed by the next lookup; any other position shifts
            // elements and invalidates it.
            if (index != Count)
            {
                DeleteIndexDictionary();
            }

            base.Insert(index, value);
        }

        public override void InsertRange(int index, ICollection c)
        {
            if (index != Count)
            {
                DeleteIndexDictionary();
            }

            base.InsertRange(index, c);
        }

        public override void Remove(object obj)
        {
            DeleteIndexDictionary();
            base.Remove(obj);
        }

        public override void RemoveAt(int index)
        {
            DeleteIndexDictionary();
            base.RemoveAt(index);
        }

        public override void RemoveRange(int index, int count)
        {
            DeleteIndexDictionary();
            base.RemoveRange(index, count);
        }

        public override void Reverse()
        {
            DeleteIndexDictionary();
            base.Reverse();
        }

        public override void Reverse(int index, int count)
        {
            DeleteIndexDictionary();
            base.Reverse(index, count);
        }

        public override void SetRange(int index, ICollection c)
        {
            DeleteIndexDictionary();
            base.SetRange(index, c);
        }

        public override void Sort()
        {
            DeleteIndexDictionary();
            base.Sort();
        }

        public override void Sort(IComparer comparer)
        {
            DeleteIndexDictionary();
            base.Sort(comparer);
        }

        public override void Sort(int index, int count, IComparer comparer)
        {
            DeleteIndexDictionary();
            base.Sort(index, count, comparer);
        }

        /// <summary>
        /// Example: with 150 elements, the first lookup creates a dictionary for all 150 and sets
        /// the marker to 150; after 10 appends, the next lookup adds only indexes 150 to 159. With
        /// 99 elements nothing is created.
        /// </summary>
        private void CreateOrUpdateIndexDictionaryIfNecessary()
        {
            if (m_IndexDictionary == null && Count >= IndexDictionaryThreshold)
            {
                m_IndexDictionary = new Dictionary<object, int>(Count);
                m_FirstIndexNotInDictionary = 0;
            }

            if (m_IndexDictionary != null)
            {
                for (int i = m_FirstIndexNotInDictionary; i < Count; ++i)
                {
                    object key = GetDictionaryKey(this[i]);
                    // Skipping keys already present keeps the earliest index for duplicate values.
                    if (!m_IndexDictionary.ContainsKey(key))
                    {
                        m_IndexDictionary.Add(key, i);
                    }
                }
                m_FirstIndexNotInDictionary = Count;
            }
        }

        /// <summary>
        /// Null cannot be a Dictionary key, so null elements are represented by one shared sentinel
        /// object.
        /// </summary>
        private static object GetDictionaryKey(object element)
        {
            if (element == null)
            {
                return s_DictionaryKeyForNull;
            }
            else
            {
                return element;
            }
        }

        private void DeleteIndexDictionary()
        {
            m_IndexDictionary = null;
            m_FirstIndexNotInDictionary = 0;
        }

        private static readonly object s_DictionaryKeyForNull = new object();

        /// <summary>
        /// Minimum Count at which a dictionary is created; smaller lists use the base linear
        /// search.
        /// </summary>
        private const int IndexDictionaryThreshold = 100;
        private Dictionary<object, int> m_IndexDictionary;

        /// <summary>
        /// Index of the first element not yet added to the dictionary; meaningful only while
        /// m_IndexDictionary is not null.
        /// </summary>
        private int m_FirstIndexNotInDictionary;
    }
}
