/*
 * Wraps an enumerable so that each enumeration holds a lock. GetEnumerator calls the setLock
 * delegate to take the lock, and disposing the returned enumerator disposes the wrapped enumerator
 * first, then the IDisposable the delegate returned. A foreach disposes its enumerator on exit, so
 * the lock spans the whole loop, while an enumerator left undisposed keeps holding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    internal class LockingEnumerator<T> : IEnumerator<T>
    {
        private readonly IDisposable m_ReleaseLockOnDispose;
        private readonly IEnumerator<T> m_WrappedEnumerator;

        public LockingEnumerator(IDisposable releaseOnDispose, IEnumerator<T> wrapped)
        {
            m_ReleaseLockOnDispose = releaseOnDispose;
            m_WrappedEnumerator = wrapped;
        }

        void IDisposable.Dispose()
        {
            m_WrappedEnumerator.Dispose();
            m_ReleaseLockOnDispose.Dispose();
        }

        object IEnumerator.Current => m_WrappedEnumerator.Current;

        T IEnumerator<T>.Current => m_WrappedEnumerator.Current;

        bool IEnumerator.MoveNext()
        {
            return m_WrappedEnumerator.MoveNext();
        }

        void IEnumerator.Reset()
        {
            m_WrappedEnumerator.Reset();
        }
    }

    internal class LockingEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> m_ProtectedEnumerable;
        private readonly Func<IDisposable> m_SetLock;

        public LockingEnumerable(Func<IDisposable> setLock, IEnumerable<T> wrapped)
        {
            m_SetLock = setLock;
            m_ProtectedEnumerable = wrapped;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // The lock is taken before the wrapped enumerator is created, and each GetEnumerator
            // call takes it again.
            return new LockingEnumerator<T>(m_SetLock.Invoke(), m_ProtectedEnumerable.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>) this).GetEnumerator();
        }
    }
}
