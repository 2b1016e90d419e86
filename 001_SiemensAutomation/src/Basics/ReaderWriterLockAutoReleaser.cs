/*
 * Takes a ReaderWriterLockSlim in read or write mode on construction and gives it up on Dispose,
 * so a using block bounds how long the lock is held.
 */
using System;
using System.Threading;

namespace Siemens.Automation.Basics
{
    internal sealed class ReaderWriterLockAutoReleaser : IDisposable
    {
        private readonly ReaderWriterLockSlim m_Lock;

        private bool m_IsDisposed;

        public ReaderWriterLockAutoReleaser(ReaderWriterLockSlim theLock, Mode lockMode)
        {
            if (theLock == null)
                throw new ArgumentNullException(nameof(theLock));
            m_Lock = theLock;

            switch (lockMode)
            {
                case Mode.Write:
                    m_Lock.EnterWriteLock();
                    break;
                case Mode.Read:
                    m_Lock.EnterReadLock();
                    break;
                default:
                    // An unknown mode throws before any lock is taken.
                    throw new ArgumentOutOfRangeException(nameof(lockMode));
            }
        }

        public void Dispose()
        {
            if (m_IsDisposed)
                return;
            // The held-state checks are per thread, so disposing on a thread other than the
            // acquiring one exits nothing yet still marks this as disposed. A second Dispose is a
            // no-op.
            if (m_Lock.IsWriteLockHeld)
            {
                m_Lock.ExitWriteLock();
            }
            else if (m_Lock.IsReadLockHeld)
            {
                m_Lock.ExitReadLock();
            }
            m_IsDisposed = true;
        }

        public enum Mode
        {
            Write,
            Read
        }
    }
}
