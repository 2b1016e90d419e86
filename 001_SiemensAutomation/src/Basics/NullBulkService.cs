/*
 * Null-object IBulkService shared through Instance. It never reports a running bulk operation,
 * ignores start and stop calls, and discards event subscriptions, so attached handlers are never
 * called.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    internal sealed class NullBulkService : IBulkService
    {
        public static readonly IBulkService Instance = new NullBulkService();

        private NullBulkService() { }

        public event EventHandler BulkOperationStartedChanged
        {
            add { /* nothing */ }
            remove { /* nothing */ }
        }

        public bool BulkOperationStarted
        {
            get { return false; }
        }

        public void StartBulkOperation()
        {
            /* nothing */
        }

        public void StopBulkOperation()
        {
            /* nothing */
        }
    }
}
