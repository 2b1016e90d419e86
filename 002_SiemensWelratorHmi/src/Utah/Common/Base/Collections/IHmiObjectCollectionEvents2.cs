namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// The further events of a collection of HMI objects (suspending and resuming them); no caller
    /// reaches them through this interface.
    /// </summary>
    public interface IHmiObjectCollectionEvents2
    {
    }
}
