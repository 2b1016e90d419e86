#region using directives

using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

#endregion

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// List of <see cref="WeakEventHandlerGeneric{T}"/> objects.
    /// This class is normally to be used to register handlers as event handlers outside the class
    /// raising the event.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the <see cref="EventArgs"/> needed by the <see cref="EventHandler{T}"/> for the instances
    /// of this weak event handler.
    /// </typeparam>
    [PublicUse]
    public class WeakEventHandlerList<T>
        where T : EventArgs
    {
        /// <summary>
        /// The list is created lazily through List, so an unused instance allocates nothing; m_List
        /// is read directly where null means empty.
        /// </summary>
        private List<WeakEventHandlerGeneric<T>> m_List;

        List<WeakEventHandlerGeneric<T>> List
        {
            get
            {
                if (m_List == null)
                {
                    m_List = new List<WeakEventHandlerGeneric<T>>();
                }

                return m_List;
            }
        }

        /// <summary>
        /// Returns entries in the list.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_List != null)
                {
                    return m_List.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Invokes all handlers in the list.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        public void Invoke(Object sender, T e)
        {
            // Entries are pruned in place during dispatch; count is re-read after every change
            // because handlers may Remove from this list while it is being raised.
            if (m_List != null)
            {
                int count = m_List.Count;
                for (int i = 0; i < count; i++)
                {
                    WeakEventHandlerGeneric<T> weakEventHandlerGeneric = m_List[i];
                    if (null != weakEventHandlerGeneric)
                    {
                        // A dead entry is removed and i is stepped back so that the element which
                        // shifts into this slot still gets invoked.
                        if (!weakEventHandlerGeneric.Invoke(sender, e))
                        {
                            List.RemoveAt(i);
                            i--;
                            count = m_List.Count;
                        }
                            // something was removed during event processing 
                            // so we must not more trust the list
                        else if (m_List.Count < count)
                        {
                            if ((i >= m_List.Count) || !ReferenceEquals(m_List[i], weakEventHandlerGeneric))
                            {
                                i--;
                            }
                            count = m_List.Count;
                        }
                    }
                    else
                    {
                        List.RemoveAt(i);
                        i--;
                        count = m_List.Count;
                    }
                }
            }
        }

        /// <summary>
        /// <para>Adds a <see cref="WeakEventHandlerGeneric{T}"/> object to the list.</para>
        /// <para>Note: the given handler will be wrapped into an weak reference - so the given instance can be disposed by the GC independently of this instance.</para>
        /// </summary>
        /// <param name="handler">
        /// <see cref="EventHandler{T}"/> object to be added.
        /// </param>
        public void Add(EventHandler<T> handler)
        {
            // Adding a handler whose target and method are already registered is ignored, so
            // duplicates collapse.
            if (!Contains(handler))
            {
                List.Add(new WeakEventHandlerGeneric<T>(handler));
            }
        }

        /// <summary>
        /// Checks whether the list has valid entries and removes the obsolete entries.
        /// </summary>
        /// <returns> True if the list has valid entries otherwise False </returns>
        public bool HasValidEntries()
        {
            // If the list doesn't have any entrie we leave the function call
            if (Count == 0)
            {
                return false;
            }

            // Initialize variable with false - There must be one valid entry at least for this method returning true.
            bool subscribersExist = false;

            // If there are any entries in the list, we inspect them
            if (m_List != null)
            {
                // We have to check the entries starting with the last one, because we want to avoid the problem of deleting an entry while checking the entries.
                for (int entryNumber = Count - 1; entryNumber >= 0; entryNumber--)
                {
                    // Initialize valid variable with true - let's assume it's a valid entry and only change if it isn't.
                    bool validEntry = true;
                    WeakEventHandlerGeneric<T> weakEventHandlerGeneric = m_List[entryNumber];
                    if (null != (WeakDelegate)weakEventHandlerGeneric)
                    {
                        // A static handler has a null Target and is counted as valid.
                        if (weakEventHandlerGeneric.IsStatic || ((weakEventHandlerGeneric.Target != null) && (weakEventHandlerGeneric.IsAlive)))
                        {
                            subscribersExist = true;
                        }
                        else
                        {
                            validEntry = false;
                        }
                    }
                    else
                    {
                        validEntry = false;
                    }

                    // If the entry isn't valid, we delete it from the list.
                    if (!validEntry)
                    {
                        m_List.RemoveAt(entryNumber);
                    }
                }
            }

            return subscribersExist;
        }

        /// <summary>
        /// Removes a <see cref="EventHandler{T}"/> object from the list.
        /// </summary>
        /// <param name="handler">
        /// <see cref="EventHandler{T}"/> object to be removed.
        /// </param>
        public void Remove(EventHandler<T> handler)
        {
            int index = IndexOf(handler);
            if (index > -1)
            {
                m_List.RemoveAt(index);
            }
        }

        /// <summary>
        /// Determines the index of a specific list entry.
        /// </summary>
        /// <param name="value">
        /// The <see cref="EventHandler{T}"/> object to select.
        /// If 'value' is not of type <see cref="EventHandler{T}"/>, null or is null, the invalid array index -1 is returned.
        /// </param>
        ///
        /// <return>
        /// The zero-based index of the value parameter if found in the list; otherwise, -1.
        /// </return>
        public int IndexOf(EventHandler<T> value)
        {
            // Matching is by target object and method for instance handlers.
            if ((value != null) && (m_List != null))
            {
                for (int i = 0; i < m_List.Count; i++)
                {
                    WeakEventHandlerGeneric<T> weh = m_List[i];
                    if (null != (WeakDelegate)weh)
                    {
                        // Dead entries are skipped rather than removed here; HasValidEntries and
                        // Invoke prune them.
                        if (weh.IsAlive)
                        {
                            // instance method
                            if (value.Target != null)
                            {
                                WeakReference wr = weh.Target;
                                if ((wr != null) && (wr.Target == value.Target) && weh.Method.Equals(value.Method))
                                {
                                    return i;
                                }
                            }
                                // static method
                            else if (weh.IsStatic && weh.Method.Equals(value.Method))
                            {
                                return i;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Determines if a list entry is within the list.
        /// </summary>
        /// <param name="handler">
        /// The <see cref="EventHandler{T}"/> object to select.
        /// </param>
        ///
        /// <return>
        /// Returns true if the list contains the value otherwise false.
        /// <para>Will return false also if handler is null, the list is empty or the parameter cannot be casted to type <see cref="EventHandler{T}"/></para>
        /// </return>
        public bool Contains(EventHandler<T> handler)
        {
            return IndexOf(handler) > -1;
        }
    }
}
