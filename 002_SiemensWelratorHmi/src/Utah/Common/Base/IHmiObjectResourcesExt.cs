using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Display texts of an HMI object as multilingual strings.
    /// </summary>
    public interface IHmiObjectResourcesExt
    {
        MultiLanguageString GetUndefinedMultiLanguageString(string propertyName);
    }
}
