namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Told when an object was inserted next to another one.
    /// </summary>
    public interface IHmiObjectManagerEvents
    {
        void ObjectInserted(IHmiObject anchorObject, bool directionFlag, IHmiObject newObject);
    }
}
