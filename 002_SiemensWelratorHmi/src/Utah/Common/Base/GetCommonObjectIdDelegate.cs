using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Gives the common object id of a browsable.
    /// </summary>
    public delegate CommonObjectId GetCommonObjectIdDelegate(IBrowsable browsable);
}
