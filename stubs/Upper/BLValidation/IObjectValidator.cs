// Stand-in for the HMI business logic's object validator contract (Siemens.Welrator.Hmi.BL.Common.Validation.IObjectValidator):
// an object that offers it as a service checks a value for one of its properties before it is written.
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.BL.Common.Validation
{
    public interface IObjectValidator
    {
        /// <summary>Whether the value is valid for the property; if not, why.</summary>
        bool IsValid(object value, string propertyName, out MultiLanguageString errorMessage);

        /// <summary>Whether the value may be written to the property.</summary>
        bool CanWrite(object value, string propertyName);
    }
}
