/*
 * Declares a factory that creates business logic managed objects in batches, returned as an
 * untyped object array.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implemented by HmiSafeInfo and HmiSafetyInstanceFactory
    /// </summary>
    public interface IBusinessLogicManagedObjectFactory
    {
        /// <summary>
        /// One call takes the type, a subtype string, an initialization dictionary and a count.
        /// </summary>
        object[] CreateBusinessLogicManagedObjects(Type objectType,
                                                   String subType,
                                                   IDictionary<string, object> initData,
                                                   int count);
    }
}
