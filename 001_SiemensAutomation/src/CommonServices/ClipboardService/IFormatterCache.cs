using System;
using Siemens.Automation.ComponentContracts;
using System.Windows.Forms;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Provides access to readonly and writable formatters within the current ClipboardService environment
    /// </summary>
    [PublicUse]
    public interface IFormatterCache
    {
        /// <summary>
        /// The current IDataObject instance. Clipboard operations must use this instance.
        /// </summary>
        IDataObject SharedDataObject { get; }

        /// <summary>
        /// Provide access to the owning ClipboardService.
        /// </summary>
        IClipboardService ClipboardService { get; }

        /// <summary>
        /// Returns a writable formatter for the given interface type if one is available; otherwise null.
        /// </summary>
        IFormatter GetWritableFormatter(Type formatterInterface);

        /// <summary>
        /// Returns a readonly formatter for the given interface type if one is available; otherwise null.
        /// </summary>
        IFormatter GetReadOnlyFormatter(Type formatterInterface);
        /// <summary>
        /// Detach hands the shared data object over to the caller, and Close ends the cache.
        /// </summary>
        IDataObject Detach();
        /// <summary>
        /// Close should come after Detach if the data object is still needed, because closing drops
        /// the references the cache holds.
        /// </summary>
        void Close();
    }
}
