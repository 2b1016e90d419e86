/*
 * Declares a reset contract driven by a string-keyed initializer dictionary.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface ICommonReset
    {
        void Reset(IDictionary<string,object> initializer);
    }
}
