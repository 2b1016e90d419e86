/*
 * Checks a value for a reference from a referencing object to a referenced handle and returns a
 * multilingual reason as an out value; Validate and CanWrite take identical arguments.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IValidateReference
    {
        bool Validate(IHmiObject referencingObject, object valueToValidate,
                      HmiObjectHandle  referencedHandle, out HmiMultiLanguageString invalidReason,
                      ValidationScenario reason);

        bool CanWrite(IHmiObject referencingObject, object valueToValidate,
                      HmiObjectHandle referencedHandle, out HmiMultiLanguageString invalidReason,
                      ValidationScenario reason);
    }
}
