using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Gives the initial values of an object that is created for a property of this one.
    /// </summary>
    public interface IInitData
    {
        IDictionary<string, object> InitData(Type typeToCreate, string propertyName, string filter);
    }
}
