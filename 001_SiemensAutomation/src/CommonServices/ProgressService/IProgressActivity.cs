/*
 * Declares a disposable activity that exposes its progress activity identifier.
 */
namespace Siemens.Automation.CommonServices.ProgressService
{
    using System;

    [ComponentContracts.PublicUseAttribute]
    interface IProgressActivity : IDisposable
    {
        ProgressActivityId Id { get; }
    }
}
