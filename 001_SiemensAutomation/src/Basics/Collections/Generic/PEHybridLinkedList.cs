using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.CommonAttributes;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// A linked list that automatically creates a dictionary to have fast access to individual nodes.
    /// 
    /// The purpose is to allow fast deletion from a linked list (by providing a normally O(1) delete operation on an
    /// already obtained node) without having the overhead of using a plain dictionary.
    /// </summary>
    /// <typeparam name="T">Type of the objects contained in this collection.</typeparam>
    internal class PEHybridLinkedList<T> : ICollection<T>
    {
        /// <summary>
        /// Creates a new empty PEHybridLinkedList.
        /// </summary>
        public PEHybridLinkedList()
        {
            // The dictionary maps each distinct item to the last node holding an equal item;
            // earlier equal nodes are reached through PreviousDuplicateNode links, oldest last in
            // the chain.
            m_MappingDictionary = new Dictionary<T, LinkedListNode<DuplicableValue>>();
            m_LinkedList = new LinkedList<DuplicableValue>();
            m_InvariantCheckEnabled = false;
        }

        /// <summary>
        /// Creates a new PEHybridLinkedList that is prefilled with the given source items.
        /// </summary>
        /// <param name="source">Source to prefill the hybrid linked list with.</param>
        internal PEHybridLinkedList(IEnumerable<T> source)
            : this()
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            foreach (T value in source)
            {
                Add(value);
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in this collection.
        /// </summary>
        int ICollection<T>.Count
        {
            get
            {
                return m_LinkedList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the underlying linked list is read-only.
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds value to the underlying linked list.
        /// </summary>
        /// <param name="item">Value to add to the linked list.</param>
        void ICollection<T>.Add(T item)
        {
            // Null is rejected because Dictionary keys cannot be null and DuplicableValue also
            // refuses null.
            if (item == null)
            {
                throw new ArgumentNullException("item", "Item cannot be null.");
            }

            Add(item);
        }

        /// <summary>
        /// Removes value from the underlying linked list.
        /// </summary>
        /// <param name="item">Value to remove.</param>
        /// <returns>True if value was actually removed; false otherwise.</returns>
        bool ICollection<T>.Remove(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "Item cannot be null.");
            }

            return Remove(item);
        }

        /// <summary>
        /// Clear all the items from the underlying linked list.
        /// </summary>
        void ICollection<T>.Clear()
        {
            m_MappingDictionary.Clear();

            m_LinkedList.Clear();
        }

        /// <summary>
        /// Determines whether the underlying linked list contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the underlying linked list.</param>
        /// <returns>True if item is found in the underlying linked list; otherwise, false.</returns>
        bool ICollection<T>.Contains(T item)
        {
            if (item == null)
            {
                // Unlike Add and Remove, this throws ArgumentException rather than
                // ArgumentNullException.
                throw new ArgumentException("Item cannot be null.");
            }

            // Equal items share one mapping, so this is an O(1) membership test even with
            // duplicates.
            if (m_MappingDictionary.ContainsKey(item))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies the elements of the underlying linked list to an array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index at which the copying process should start.</param>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // The buffer is as long as the target array so that the copy uses the same indexes;
            // LinkedList.CopyTo performs the range checks on arrayIndex and available space.
            DuplicableValue[] values = new DuplicableValue[array.Length];

            m_LinkedList.CopyTo(values, arrayIndex);

            for (int i = arrayIndex; i < arrayIndex + m_LinkedList.Count; i++)
            {
                array[i] = values[i].Item;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the underlying linked list.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the underlying linked list.</returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            LinkedListNode<DuplicableValue> current = m_LinkedList.First;

            while (current != null)
            {
                yield return current.Value.Item;
                current = current.Next;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }

        /// <summary>
        /// Adds item to linked list, inserting it at the end.
        /// </summary>
        /// <param name="item">Item to add to linked list.</param>
        /// <remarks>Item is assumed to be non-null.</remarks>
        private void Add(T item)
        {
            // Every occurrence gets its own node, so duplicates keep their insertion positions in
            // enumeration.
            DuplicableValue duplicable = new DuplicableValue(item);

            // look up the node of the last added equal item in the dictionary. If found, the new node is
            // linked to it, forming the chain of nodes holding equal items. If not found, we simply add it
            // to the linked list and create a mapping from item to node.
            LinkedListNode<DuplicableValue> commonInstanceNode;
            if (m_MappingDictionary.TryGetValue(item, out commonInstanceNode))
            {   // since it is already in the linked list, create a node for it and add it to linkedlist
                // note: the item is added to the end to preserve order;
                // the new node at the end is linked to the previous one so that it can be removed later.
                duplicable.PreviousDuplicateNode = commonInstanceNode;

                // add duplicate item at the end of the list
                LinkedListNode<DuplicableValue> dest = m_LinkedList.AddLast(duplicable);

                // change mapping: let the single item in the dictionary map to last node in the list.
                m_MappingDictionary[item] = dest;
            }
            else
            {
                // add item at the end of the list
                LinkedListNode<DuplicableValue> dest = m_LinkedList.AddLast(duplicable);

                // create new mapping
                m_MappingDictionary.Add(item, dest);
            }

            TryCheckInvariants();
        }

        /// <summary>
        /// Removes the first occurrence of item from the linked list.
        /// </summary>
        /// <param name="item">Item to remove from linked list.</param>
        /// <returns>True in case item was removed; false if item couldn't be found.</returns>
        private bool Remove(T item)
        {
            LinkedListNode<DuplicableValue> owner;
            // Removing an occurrence walks the duplicate chain, so the cost is linear in the
            // number of equal items, not constant.
            if (m_MappingDictionary.TryGetValue(item, out owner))
            {
                // the node referred to by owner is the last node in the linked list that holds this item.
                // we have to find the first node in the chain of nodes holding equal items,
                // ergo we walk along the chain till we reach the node that doesn't have a predecessor duplicate.
                LinkedListNode<DuplicableValue> firstDuplicatableNode = owner;
                LinkedListNode<DuplicableValue> node = null;
                // Walks from the newest equal node back to the oldest, which is the first
                // occurrence in list order; node ends up as the one that links to the oldest, or
                // null if there is only one.
                for (; firstDuplicatableNode.Value.PreviousDuplicateNode != null; firstDuplicatableNode
                                                                                      = firstDuplicatableNode.Value
                                                                                            .PreviousDuplicateNode)
                {
                    node = firstDuplicatableNode;
                    // save last one to potentially update the chain
                }

                // removing the first node of the chain requires clearing the link of the node that referred to it.
                m_LinkedList.Remove(firstDuplicatableNode);

                // The mapped node is the oldest only when it has no duplicates, so the mapping is
                // removed only with the last occurrence.
                if (firstDuplicatableNode == owner)
                {   // if we have taken the last node off the list, remove the related node from dictionary
                    m_MappingDictionary.Remove(item);
                }

                // if there was a node referring to the removed one, it is no longer linked to a duplicate.
                if (node != null)
                {
                    // The link to the removed node is cleared, which makes the next equal node the
                    // new end of the chain.
                    node.Value.PreviousDuplicateNode = null;
                }

                TryCheckInvariants();

                return true;
            }

            // wasn't in list - do nothing, but nevertheless report to the caller
            TryCheckInvariants();
            return false;
        }

        [TestingOnly]
        internal void EnableInvariantCheck()
        {
            m_InvariantCheckEnabled = true;
        }

        [TestingOnly]
        internal void CheckInvariants()
        {
            DoCheckInvariants();
        }


        /// <summary>
        /// Checking is off by default because DoCheckInvariants walks the whole list and dictionary
        /// after every add and remove.
        /// </summary>
        private void TryCheckInvariants()
        {
            if (m_InvariantCheckEnabled)
            {
                DoCheckInvariants();
            }
        }

        private void DoCheckInvariants()
        {
            HashSet<LinkedListNode<DuplicableValue>> allNodesInList;
            HashSet<T> uniqueItemsInList;

            CheckList(out allNodesInList, out uniqueItemsInList);

            CheckDictionary(allNodesInList, uniqueItemsInList);

            CheckDuplicateChains();
        }


        private void CheckList(out HashSet<LinkedListNode<DuplicableValue>> allNodesInList, out HashSet<T> uniqueItemsInList)
        {
            // Each mapping names a distinct item that has at least one node, so there can never be
            // more mappings than nodes.
            Assert((m_MappingDictionary.Count <= m_LinkedList.Count), "There must not be more item-to-node mappings than items.");

            allNodesInList = new HashSet<LinkedListNode<DuplicableValue>>();

            uniqueItemsInList = new HashSet<T>();

            for (LinkedListNode<DuplicableValue> node = m_LinkedList.First; node != null; node = node.Next)
            {
                Assert((node.Value != null), "The values of the nodes in the list must not be null.");
                Assert((node.Value.Item != null), "The items in the node values must not be null.");

                // note: in the following we check that there is an entry in the mapping dictionary for each item in the list.
                Assert((m_MappingDictionary.ContainsKey(node.Value.Item)), "Each item in the list must have a mapping.");

                allNodesInList.Add(node);
                uniqueItemsInList.Add(node.Value.Item);
            }
        }

        private void CheckDictionary(HashSet<LinkedListNode<DuplicableValue>> allNodesInList, HashSet<T> uniqueItemsInList)
        {
            foreach (KeyValuePair<T, LinkedListNode<DuplicableValue>> pair in m_MappingDictionary)
            {
                Assert((pair.Value != null), "The values in the dictionary must not be null.");
                Assert((pair.Value.Value != null), "The values in the mapped nodes must not be null.");
                Assert((pair.Value.Value.Item != null), "The items in the mapped nodes must not be null.");

                // note: mapping is reversed in the dictionary, i.e. the value is a node containing the mapping key in its item.
                Assert((pair.Key.Equals(pair.Value.Value.Item)), "The items in the mapped node must be equal to the keys.");

                Assert((uniqueItemsInList.Contains(pair.Key)), "Each key in the dictionary must be an item in the list.");
                Assert((uniqueItemsInList.Contains(pair.Value.Value.Item)), "Each value in the dictionary must be a node containing an item in the list.");

                Assert((allNodesInList.Contains(pair.Value)), "Each node mapped in the dictionary must be part of the list.");
            }
        }

        private void CheckDuplicateChains()
        {
            // put all nodes to an array for easier processing
            List<LinkedListNode<DuplicableValue>> allNodesInList = new List<LinkedListNode<DuplicableValue>>(m_LinkedList.Count);

            // Marks nodes already checked as a referring node, to catch a node that appears in a
            // chain twice.
            bool[] seenNodesInChain = new bool[m_LinkedList.Count];

            for (LinkedListNode<DuplicableValue> node = m_LinkedList.First; node != null; node = node.Next)
            {
                allNodesInList.Add(node);
            }

            // for each node...
            for (int idx = 0; idx < allNodesInList.Count; ++idx)
            {
                LinkedListNode<DuplicableValue> node = allNodesInList[idx];

                // if the node is linked as previous duplicate, its link will be checked. otherwise we can skip it.
                if (node.Value.PreviousDuplicateNode != null)
                {
                    LinkedListNode<DuplicableValue> previousDuplicatableNode = node.Value.PreviousDuplicateNode;

                    // the node linked as previous duplicate must be in predecessor of this node
                    // and have an item that is equal to this node's item
                    // and the item must have a mapping
                    // and the mapped node must not be the referring one.
                    int steps = CheckIsPreviousOf(previousDuplicatableNode, node);
                    // steps is the distance back from idx to the linked node, so adjustedIndex
                    // must hit that same node in the array; int.MaxValue from a failed search
                    // makes it negative.
                    int adjustedIndex = idx - steps;
                    if (
                        (adjustedIndex < 0)
                        || (adjustedIndex >= allNodesInList.Count)
                        || (previousDuplicatableNode != allNodesInList[adjustedIndex])
                    )
                    {
                        Assert(false, "Each node linked as 'previous duplicate' must be part of the list.");
                    }

                    if (seenNodesInChain[idx])
                    {
                        Assert(false, "Each node must be linked as 'previous duplicate' only once.");
                    }

                    if (!previousDuplicatableNode.Value.Item.Equals(node.Value.Item))
                    {
                        Assert(false, "Each node linked as 'previous duplicate' must contain the same item as the refererring node.");
                    }

                    if (!m_MappingDictionary.ContainsKey(previousDuplicatableNode.Value.Item))
                    {
                        Assert(false, "Each node linked as 'previous duplicate' must contain an item that has a mapping.");
                    }

                    // The mapped node is the newest in the chain, so no other node can point back
                    // to it.
                    if (m_MappingDictionary[node.Value.Item] == previousDuplicatableNode)
                    {
                        Assert(false, "The mapped node must not be linked as a 'previous duplicate'.");
                    }

                    seenNodesInChain[idx] = true;
                }
            }
        }

        private int CheckIsPreviousOf(LinkedListNode<DuplicableValue> candidate, LinkedListNode<DuplicableValue> node)
        {
            Assert(candidate != node, "The node linked as 'previous duplicate' must not be the referring node.");

            // the node linked as previous duplicate must be a predecessor of the referring node
            int result = 0;
            for (LinkedListNode<DuplicableValue> predecessor = node; predecessor != null; predecessor = predecessor.Previous)
            {
                if (predecessor == candidate)
                {
                    return result;
                }
                result++;
            }

            Assert(false, "Each node linked as 'previous duplicate' must be a predecessor of the referring node.");
            return int.MaxValue;
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                // A broken invariant means the list and dictionary disagree, so it is reported as
                // data corruption rather than as an argument error.
                throw new DataCorruptedException("Invariant in PEHybridLinkedList failed: " + message);
            }
        }


        /// <summary>
        /// Nodes as used in the linked list to hold values.
        /// </summary>
        private class DuplicableValue
        {
            public DuplicableValue(T item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                Item = item;
            }

            internal T Item
            {
                get;
                private set;
            }

            internal LinkedListNode<DuplicableValue> PreviousDuplicateNode
            {
                get;
                set;
            }
        }

        private readonly IDictionary<T, LinkedListNode<DuplicableValue>> m_MappingDictionary; // mapping value of 'type' of T to linked list node holding the value
        private readonly LinkedList<DuplicableValue> m_LinkedList; // linked list holding the values and linking the nodes

        private bool m_InvariantCheckEnabled;
    }
}
