using System;

using Siemens.Welrator.Hmi.Utah.Common.Localize;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Resources a manager has for the types of its objects.
    /// </summary>
    public interface IHmiObjectManagerOnlyResources
    {
        PropertyDescriptorLocalizer GetPropertyLocalizer(Type objectType);
    }
}
