// Stand-in for the HMI globalization contract (Siemens.Welrator.Hmi.Utah.Globalization.ITextDataAccess):
// named text properties of an object, read and set by name.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    public interface ITextDataAccess
    {
        object this[string propertyName] { get; set; }
    }
}
