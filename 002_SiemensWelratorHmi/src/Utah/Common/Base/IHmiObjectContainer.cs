namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Marks HMI objects that contain other HMI objects.
    /// </summary>
    public interface IHmiObjectContainer
    {
    }
}
