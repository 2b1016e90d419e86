using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Where a limit takes its value from; the other names are the same values.
    /// </summary>
    public enum LimitType
    {
        Unset,
        Constant,
        Tag,
        None = Unset,
        Disabled = Unset,
        ConstantLimit = Constant,
        TagLimit = Tag
    }
}
