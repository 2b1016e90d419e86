namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Controls when the core object deleter deletes.
    /// </summary>
    public interface ICoreObjectDeleteController
    {
    }
}
