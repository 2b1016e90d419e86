using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Handles <see cref="ProjectMerger.PastePostProcessing"/>: called with the target and the list
    /// of pasted objects after a paste.
    /// </summary>
    public delegate void PastePostProcessingHandler(ProjectMerger sender, IHmiObject target, IList result);
}
