using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Handles <see cref="ProjectMerger.PastePreProcessing"/>: called with the target and the source
    /// objects before they are copied.
    /// </summary>
    public delegate void PastePreProcessingHandler(ProjectMerger sender, IHmiObject target, ICoreObject[] sourceArray);
}
