/*
 * Tracks which types are currently being built, so that a dependency-injection factory can detect
 * when building a type re-enters itself. StartResolving records the type in an insertion-ordered
 * set and returns a disposable scope whose Dispose removes it again. Callers therefore wrap each
 * resolution in a using block, and the set holds the chain of types still in progress. A type
 * already in the set makes StartResolving throw, with the chain listed newest first in the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.Basics
{
    internal class CircularRecursionDetector
    {
        /// <summary>
        /// Insertion order doubles as the resolution stack, and set membership answers the cycle
        /// check.
        /// </summary>
        private OrderedSet<Type> m_TypesBeingResolved = new OrderedSet<Type>();

        public IDisposable StartResolving(Type typeToResolve)
        {
            // The check runs before Add, so a rejected type leaves the stack unchanged. Example:
            // resolving A needs B, which needs A again; the set holds A, B, so the second A
            // throws.
            if (m_TypesBeingResolved.Contains(typeToResolve))
            {
                throw new DlcManagerException(GetErrorMessageCircularRecursionDetected(typeToResolve));
            }

            m_TypesBeingResolved.Add(typeToResolve);
            return Scope.New(FinishedResolving, typeToResolve);
        }

        string GetErrorMessageCircularRecursionDetected(Type typeToResolve)
        {
            // Reverse lists the most recently started type first; string.Join writes each Type
            // through its ToString.
            string typeStack = "\r\nTypes stack:\r\n" + string.Join("\r\n", m_TypesBeingResolved.Reverse());
            return "Circular recursion on dependency injection factory detected for type " + typeToResolve.Name + typeStack;
        }

        void FinishedResolving(Type typeToResolve)
        {
            m_TypesBeingResolved.Remove(typeToResolve);
        }

        private class Scope : IDisposable
        {
            private readonly Action<Type> m_DisposeAction;
            private readonly Type m_Parameter;
            private bool m_IsDisposed;

            public static Scope New(Action<Type> disposeAction, Type parameter)
            {
                return new Scope(disposeAction, parameter);
            }

            private Scope(Action<Type> disposeAction, Type parameter)
            {
                m_DisposeAction = disposeAction;
                m_Parameter = parameter;
            }

            public void Dispose()
            {
                // Repeated Dispose calls remove the type only once; the flag is set after the
                // action, so if the action throws, a later Dispose tries again.
                if (m_IsDisposed)
                {
                    return;
                }
                m_DisposeAction?.Invoke(m_Parameter);
                m_IsDisposed = true;
            }
        }


        /// <summary>
        /// A dictionary from each item to its linked-list node gives hashed Contains, Add and
        /// Remove, while the list keeps insertion order for enumeration and CopyTo.
        /// </summary>
        private class OrderedSet<T> : ICollection<T>
        {
            private readonly IDictionary<T, LinkedListNode<T>> m_Dictionary;
            private readonly LinkedList<T> m_LinkedList;

            public OrderedSet() : this(EqualityComparer<T>.Default)
            {
            }

            public OrderedSet(IEqualityComparer<T> comparer)
            {
                m_Dictionary = new Dictionary<T, LinkedListNode<T>>(comparer);
                m_LinkedList = new LinkedList<T>();
            }

            public int Count
            {
                get { return m_Dictionary.Count; }
            }
            public virtual bool IsReadOnly
            {
                get { return m_Dictionary.IsReadOnly; }
            }

            void ICollection<T>.Add(T item)
            {
                Add(item);
            }

            public void Clear()
            {
                m_LinkedList.Clear();
                m_Dictionary.Clear();
            }

            public bool Remove(T item)
            {
                LinkedListNode<T> node;
                bool found = m_Dictionary.TryGetValue(item, out node);
                if (!found)
                {
                    return false;
                }
                m_Dictionary.Remove(item);
                m_LinkedList.Remove(node);
                return true;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return m_LinkedList.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public bool Contains(T item)
            {
                return m_Dictionary.ContainsKey(item);
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                m_LinkedList.CopyTo(array, arrayIndex);
            }

            public bool Add(T item)
            {
                // A duplicate is refused with false and keeps its original position.
                if (m_Dictionary.ContainsKey(item))
                {
                    return false;
                }
                LinkedListNode<T> node = m_LinkedList.AddLast(item);
                m_Dictionary.Add(item, node);
                return true;
            }
        }
    }
}
