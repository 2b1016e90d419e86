using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks a type converter that converts values for display only: a value is not converted
    /// through it to validate an input.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class NoConvertToValidateAttribute : Attribute
    {
    }
}
