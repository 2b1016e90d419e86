using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Work run inside a transaction of the context.
    /// </summary>
    public delegate CommandResult CommandDelegate();
}
