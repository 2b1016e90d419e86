namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks what raises the object events of a manager (created, renamed, changed, deleted and their
    /// delayed forms); no caller reaches them through this interface.
    /// </summary>
    public interface IHmiObjectManagerEvents
    {
    }
}
