/*
 * Exposes whether object factories are disabled, plus a disposable object named FactoryDisabler.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.HmiOperatingStates
{
    public interface IHmiOperatingStates
    {
        bool AreObjectFactoriesDisabled { get; }
        IDisposable FactoryDisabler { get; }
    }
}
