using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// The import finalize action of the HMI: the action it runs when an import is finalized.
    /// </summary>
    public interface IHmiImportFinalizer
    {
        /// <summary>
        /// Sets the action to run when the import is finalized.
        /// </summary>
        Action Process { set; }
    }
}
