/*
 * Reads and writes one named array property through a pair of get and set delegates. Every
 * mutation fetches the array, changes it and passes the whole array back to the set delegate. The
 * get delegate is always called with null as its second argument. Callers pass numberOfProperties
 * as the element count before the change, and that count decides whether a new array is started or
 * the stored one is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    public class ListDataAccessor<TElement, TArray> : IListDataAccessor<TElement, TArray>
        where TArray : CoreArray, IList<TElement>, new()
    {
        private readonly Action<string, TArray> s_SetAction;
        private readonly Func<string, TArray, TArray> s_GetAction;
        private readonly string s_PropertyName;

        /// <summary>
        /// Only the property name is checked; the delegates are stored as given.
        /// </summary>
        public ListDataAccessor(string propertyName, Action<string, TArray> setAction, Func<string, TArray, TArray>
            getAction)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid propertyName");
            }

            s_SetAction = setAction;
            s_GetAction = getAction;
            s_PropertyName = propertyName;
        }

        public TArray GetOrCreateArray()
        {
            // A newly created array is returned without being stored.
            var array = s_GetAction(s_PropertyName, null) ?? new TArray();
            return array;
        }

        /// <summary>
        /// A count of 0 starts a new one-element array and replaces whatever was stored. Otherwise
        /// the element is appended to the stored array. When nothing is stored, null is passed to
        /// the set delegate.
        /// </summary>
        public void AddElementInArray(int numberOfProperties, TElement element)
        {
            TArray cachableSettingList;

            if (numberOfProperties == 0)
            {
                cachableSettingList = new TArray();
                cachableSettingList.Add(element);
                s_SetAction(s_PropertyName, cachableSettingList);
                return;
            }

            cachableSettingList = s_GetAction(s_PropertyName, null);
            cachableSettingList?.Add(element);

            s_SetAction(s_PropertyName, cachableSettingList);
        }

        /// <summary>
        /// The index may equal the stored count, which appends. With 2 stored elements, index 2
        /// appends and index 3 throws. A count of 0 ignores the index and starts a new array.
        /// </summary>
        public void InsertElementInArray(int numberOfProperties, TElement element, int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            TArray cachableSettingList;

            if (numberOfProperties == 0)
            {
                cachableSettingList = new TArray();
                cachableSettingList.Add(element);
                s_SetAction(s_PropertyName, cachableSettingList);
                return;
            }

            cachableSettingList = s_GetAction(s_PropertyName, null);
            if (cachableSettingList != null)
            {
                if (index > cachableSettingList.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                cachableSettingList.Insert(index, element);
            }

            s_SetAction(s_PropertyName, cachableSettingList);
        }

        /// <summary>
        /// A count of 0 throws. When nothing is stored, the call returns without writing anything.
        /// </summary>
        public void ReplaceElementInArray(int numberOfProperties, TElement element, int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (numberOfProperties == 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var cachableSettingList = s_GetAction(s_PropertyName, null);
            if (cachableSettingList == null)
            {
                return;
            }

            if (index >= cachableSettingList.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            cachableSettingList[index] = element;

            s_SetAction(s_PropertyName, cachableSettingList);
        }

        /// <summary>
        /// Removing index 0 when the count is 1 drops the stored array, which leaves null rather
        /// than an empty array.
        /// </summary>
        public void RemoveElementFromArray(int numberOfProperties, int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (numberOfProperties == 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (numberOfProperties == 1 && index == 0)
            {
                RemoveArray();
                return;
            }

            var cachableSettingList = s_GetAction(s_PropertyName, null);
            if (cachableSettingList != null)
            {
                if (index >= cachableSettingList.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                cachableSettingList.RemoveAt(index);
            }

            s_SetAction(s_PropertyName, cachableSettingList);
        }

        public void RemoveArray()
        {
            s_SetAction(s_PropertyName, null);
        }

        /// <summary>
        /// Uses no count, and reorders by removing and then inserting the element. For [a,b,c],
        /// moving 2 to 0 gives [c,a,b].
        /// </summary>
        public void MoveElementInArray(int oldIndex, int newIndex)
        {
            var cachableSettingList = s_GetAction(s_PropertyName, null);

            if (oldIndex < 0 || oldIndex >= cachableSettingList.Count)
            {
                throw new ArgumentOutOfRangeException("oldIndex");
            }

            if (newIndex < 0 || newIndex >= cachableSettingList.Count)
            {
                throw new ArgumentOutOfRangeException("newIndex");
            }

            var value = cachableSettingList[oldIndex];

            cachableSettingList.RemoveAt(oldIndex);
            cachableSettingList.Insert(newIndex, value);

            s_SetAction(s_PropertyName, cachableSettingList);
        }
    }
}
