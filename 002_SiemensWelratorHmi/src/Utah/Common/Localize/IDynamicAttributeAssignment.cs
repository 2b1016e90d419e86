using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    /// <summary>
    /// A property descriptor whose attributes are added and removed at run time.
    /// </summary>
    public interface IDynamicAttributeAssignment
    {
        void AddAttribute(Attribute att);

        void RemoveAttribute(Attribute att);
    }
}
