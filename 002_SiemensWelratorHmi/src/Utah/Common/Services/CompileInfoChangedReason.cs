using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Why the compile information of a device changed.
    /// </summary>
    public enum CompileInfoChangedReason
    {
        CompileFinished,
        DownloadFinished,
        FullTransferToggled
    }
}
