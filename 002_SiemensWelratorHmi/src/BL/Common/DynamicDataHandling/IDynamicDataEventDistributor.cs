using System;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;

namespace Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling
{
    /// <summary>
    /// Hands the changes of a dynamic data expando attribute to those who subscribed to a core map path.
    /// </summary>
    public interface IDynamicDataEventDistributor
    {
        void Subscribe<IT>(string dataExpandoAttributeName, string coreMapPathToObserve, Action<object, ICoreMapComparisonResult<IT>> callBack);
        void Unsubscribe<IT>(Action<object, ICoreMapComparisonResult<IT>> callBack);
    }
}
