namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks HMI objects that take part in copy and paste.
    /// </summary>
    public interface IHmiObjectCopySupport
    {
    }
}
