namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The clipboard service of a working context (DLC "Siemens.Automation.CommonServices.ClipboardService").
    /// </summary>
    /// <remarks>
    /// Transport containers are WinForms data objects that carry their source operation and the
    /// data of the <see cref="IIndependentFormatter"/>. The clipboard content is kept in the service;
    /// with the copy flag it is also put on the system clipboard, which is read when the service
    /// holds no content of its own.
    /// </remarks>
    [Private]
    public sealed class ClipboardServiceDlc : IDlc, IClipboardService
    {
        private const string s_SourceOperationFormat = "Siemens.Automation.CommonServices.ClipboardService.SourceOperation";
        private const string s_GhostOperationFormat = "Siemens.Automation.CommonServices.ClipboardService.GhostOperation";

        private IWorkingContext m_WorkingContext;
        private IDataObject m_ClipboardData;

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
            m_ClipboardData = null;
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            IDlc clone = new ClipboardServiceDlc();
            clone.Attach(workingContext);
            return clone;
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return "ClipboardServiceDlc"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #endregion IDlc

        /// <summary>
        /// The working context in which pasted objects are resolved.
        /// </summary>
        internal IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #region IClipboardService

        /// <summary>
        /// Raised when the clipboard content is set or cleared.
        /// </summary>
        public event EventHandler<ClipboardChangedEventArgs> ClipboardChanged;

        /// <summary>
        /// No default paste target is installed.
        /// </summary>
        public IClipboardTarget DefaultClipboardTarget
        {
            get { return null; }
        }

        /// <summary>
        /// No default cut target is installed.
        /// </summary>
        public ICommandTarget CutDefaultCommandTarget
        {
            get { return null; }
        }

        /// <summary>
        /// No default copy target is installed.
        /// </summary>
        public ICommandTarget CopyDefaultCommandTarget
        {
            get { return null; }
        }

        /// <summary>
        /// No default paste target is installed.
        /// </summary>
        public ICommandTarget PasteDefaultCommandTarget
        {
            get { return null; }
        }

        /// <summary>
        /// No default sub paste target is installed.
        /// </summary>
        public ICommandTarget SubPasteDefaultCommandTarget
        {
            get { return null; }
        }

        /// <summary>
        /// A new transport container of a copy.
        /// </summary>
        public IDataObject CreateDataObject()
        {
            return CreateDataObject(Operation.Copy, false);
        }

        /// <summary>
        /// A new transport container of the given operation.
        /// </summary>
        public IDataObject CreateDataObject(Operation operation)
        {
            return CreateDataObject(operation, false);
        }

        /// <summary>
        /// A new transport container of the given operation, marked as ghost operation if asked.
        /// </summary>
        public IDataObject CreateDataObject(Operation operation, bool isGhostOperation)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(s_SourceOperationFormat, operation.ToString());
            if (isGhostOperation)
            {
                dataObject.SetData(s_GhostOperationFormat, bool.TrueString);
            }
            return dataObject;
        }

        /// <summary>
        /// The operation that the container was created for; Copy if it names none.
        /// </summary>
        public Operation GetSourceOperation(IDataObject transportContainer)
        {
            if (transportContainer == null)
            {
                throw new ArgumentNullException(nameof(transportContainer));
            }
            string operation = transportContainer.GetData(s_SourceOperationFormat) as string;
            Operation result;
            return operation != null && Enum.TryParse(operation, out result) ? result : Operation.Copy;
        }

        /// <summary>
        /// The clipboard content: the service's own, or else the system clipboard's.
        /// </summary>
        public IDataObject GetClipboardData()
        {
            if (m_ClipboardData != null)
            {
                return m_ClipboardData;
            }
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (ExternalException)
            {
                return null;
            }
            catch (ThreadStateException)
            {
                return null;
            }
        }

        /// <summary>
        /// Makes the container the clipboard content; with <paramref name="copy"/> it is also put on
        /// the system clipboard, where it stays after the program ends.
        /// </summary>
        public void SetClipboardData(IDataObject transportContainer, bool copy)
        {
            if (transportContainer == null)
            {
                throw new ArgumentNullException(nameof(transportContainer));
            }
            m_ClipboardData = transportContainer;
            if (copy)
            {
                try
                {
                    Clipboard.SetDataObject(transportContainer, true);
                }
                catch (ExternalException)
                {
                }
                catch (ThreadStateException)
                {
                }
            }
            ClipboardChanged?.Invoke(this, new ClipboardChangedEventArgs(true,
                transportContainer.GetDataPresent(s_GhostOperationFormat), GetSourceOperation(transportContainer)));
        }

        /// <summary>
        /// Makes the container the clipboard content.
        /// </summary>
        public void SetClipboardData(IDataObject transportContainer)
        {
            SetClipboardData(transportContainer, false);
        }

        /// <summary>
        /// A writable formatter of the given interface on a new transport container, or null.
        /// </summary>
        public IFormatter GetWritableFormatter(Type formatterInterface)
        {
            return new FormatterCache(this, CreateDataObject()).GetWritableFormatter(formatterInterface);
        }

        /// <summary>
        /// A read-only formatter of the given interface on the container, or null.
        /// </summary>
        public IFormatter GetReadOnlyFormatter(Type formatterInterface, IDataObject transportContainer)
        {
            return new FormatterCache(this, transportContainer).GetReadOnlyFormatter(formatterInterface);
        }

        /// <summary>
        /// No mergers are registered, so there is none for any interface.
        /// </summary>
        public IMerger GetMerger(Type mergerInterface, IDataObject transportContainer)
        {
            return null;
        }

        /// <summary>
        /// Empties the clipboard.
        /// </summary>
        public void ClearClipboard()
        {
            m_ClipboardData = null;
            ClipboardChanged?.Invoke(this, new ClipboardChangedEventArgs());
        }

        /// <summary>
        /// Containers made here are never remote.
        /// </summary>
        public bool IsRemoteDataObject(IDataObject transportContainer)
        {
            return false;
        }

        /// <summary>
        /// True if the container carries a source operation written by this service.
        /// </summary>
        public bool IsFromCompatibleInstallation(IDataObject transportContainer)
        {
            return transportContainer != null && transportContainer.GetDataPresent(s_SourceOperationFormat);
        }

        /// <summary>
        /// A cache on a new transport container of a copy.
        /// </summary>
        public IFormatterCache CreateFormatterCache()
        {
            return CreateFormatterCache(Operation.Copy, false);
        }

        /// <summary>
        /// A cache on a new transport container of the operation.
        /// </summary>
        public IFormatterCache CreateFormatterCache(Operation sourceOperation)
        {
            return CreateFormatterCache(sourceOperation, false);
        }

        /// <summary>
        /// A cache on a new transport container of the operation.
        /// </summary>
        public IFormatterCache CreateFormatterCache(Operation sourceOperation, bool isGhostOperation)
        {
            return new FormatterCache(this, CreateDataObject(sourceOperation, isGhostOperation));
        }

        /// <summary>
        /// A cache on the given container.
        /// </summary>
        public IFormatterCache CreateFormatterCache(IDataObject transportContainer)
        {
            return new FormatterCache(this, transportContainer);
        }

        /// <summary>
        /// No collaboration services are registered.
        /// </summary>
        public T GetService<T>() where T : class, IDisposable
        {
            return null;
        }

        #endregion IClipboardService
    }
}
