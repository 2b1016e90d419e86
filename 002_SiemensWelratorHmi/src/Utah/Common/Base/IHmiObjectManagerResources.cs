using System.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Display texts of the objects of a manager.
    /// </summary>
    public interface IHmiObjectManagerResources
    {
        string HmiTypeNamePlural { get; }

        ResourceManager ResourceManager { get; }

        string GetUndefinedString(string propertyName);

        string LocalizedNameToInternalName(string localizedName);
    }
}
