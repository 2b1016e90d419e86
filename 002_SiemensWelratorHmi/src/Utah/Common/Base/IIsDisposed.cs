namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// An object that tells whether it was disposed.
    /// </summary>
    public interface IIsDisposed
    {
        bool IsDisposed { get; }
    }
}
