namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Raises the delayed events of a manager now.
    /// </summary>
    public interface IHmiObjectManagerEvents2
    {
        void FlusDelayedEvents();
    }
}
