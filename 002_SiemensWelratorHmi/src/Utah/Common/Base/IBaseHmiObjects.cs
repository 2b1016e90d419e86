namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Where a manager puts new objects by default.
    /// </summary>
    public interface IBaseHmiObjects
    {
        IHmiObject GetDefaultParent(IHmiObject refObject, string subtype = null);

        IHmiObject GetDefaultParent(HmiObjectHandle refHandle, string subtype = null);
    }
}
