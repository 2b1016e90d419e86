namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A reference to a host object, such as a property value that refers to another object
    /// (see <see cref="HmiReference"/>).
    /// </summary>
    public interface IHmiReference
    {
    }
}
