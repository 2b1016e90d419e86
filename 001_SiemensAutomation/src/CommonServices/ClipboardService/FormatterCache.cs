namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.Windows.Forms;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The formatters of one transport container: one writable and one read-only formatter per
    /// formatter interface, all bound to the shared data object.
    /// </summary>
    [Private]
    internal sealed class FormatterCache : IFormatterCache
    {
        private readonly ClipboardServiceDlc m_ClipboardService;
        private IDataObject m_SharedDataObject;
        private IndependentFormatter m_WritableFormatter;
        private IndependentFormatter m_ReadOnlyFormatter;

        internal FormatterCache(ClipboardServiceDlc clipboardService, IDataObject sharedDataObject)
        {
            m_ClipboardService = clipboardService;
            m_SharedDataObject = sharedDataObject;
        }

        /// <summary>
        /// The transport container of the cache.
        /// </summary>
        public IDataObject SharedDataObject
        {
            get { return m_SharedDataObject; }
        }

        /// <summary>
        /// The clipboard service that created the cache.
        /// </summary>
        public IClipboardService ClipboardService
        {
            get { return m_ClipboardService; }
        }

        /// <summary>
        /// The writable formatter of the given interface, or null if there is none.
        /// </summary>
        public IFormatter GetWritableFormatter(Type formatterInterface)
        {
            if (m_SharedDataObject == null || !IsIndependentFormatter(formatterInterface))
            {
                return null;
            }
            if (m_WritableFormatter == null)
            {
                m_WritableFormatter = new IndependentFormatter(m_ClipboardService, false);
                m_WritableFormatter.Attach(m_SharedDataObject);
            }
            return m_WritableFormatter;
        }

        /// <summary>
        /// The read-only formatter of the given interface, or null if the container holds no data for it.
        /// </summary>
        public IFormatter GetReadOnlyFormatter(Type formatterInterface)
        {
            if (m_SharedDataObject == null || !IsIndependentFormatter(formatterInterface)
                || !m_SharedDataObject.GetDataPresent(IndependentFormatter.DataFormat))
            {
                return null;
            }
            if (m_ReadOnlyFormatter == null)
            {
                m_ReadOnlyFormatter = new IndependentFormatter(m_ClipboardService, true);
                m_ReadOnlyFormatter.Attach(m_SharedDataObject);
            }
            return m_ReadOnlyFormatter;
        }

        /// <summary>
        /// Hands the shared data object over; the cache no longer uses it.
        /// </summary>
        public IDataObject Detach()
        {
            IDataObject dataObject = m_SharedDataObject;
            ReleaseFormatters();
            m_SharedDataObject = null;
            return dataObject;
        }

        /// <summary>
        /// Drops the formatters and the shared data object.
        /// </summary>
        public void Close()
        {
            ReleaseFormatters();
            m_SharedDataObject = null;
        }

        private void ReleaseFormatters()
        {
            m_WritableFormatter?.Close();
            m_ReadOnlyFormatter?.Close();
            m_WritableFormatter = null;
            m_ReadOnlyFormatter = null;
        }

        private static bool IsIndependentFormatter(Type formatterInterface)
        {
            if (formatterInterface == null)
            {
                throw new ArgumentNullException(nameof(formatterInterface));
            }
            return formatterInterface.IsAssignableFrom(typeof(IndependentFormatter));
        }
    }
}
