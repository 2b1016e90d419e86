using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How the enumerations of an HMI object's properties are offered for editing.
    /// </summary>
    public interface IHmiObjectInfo
    {
        Array GetEnumValues(string propertyName);

        bool DisplayIntellisenseForEnums(string propertyName);

        bool DisplayEnumSorted(string propertyName);
    }
}
