using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE
{
    /// <summary>
    /// An attribute set that wraps an expando attribute set.
    /// </summary>
    public interface IExpandoAttributeSetWrapper
    {
        Type GetUnderlyingType();
    }
}
