/*
 * Declares name validation against a reference object, HMI type and subtype, optionally checking
 * uniqueness, with a multilingual reason returned through an out parameter.
 */
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Databinding.Validation
{
    public enum ValidateState
    {
        Success,
        ValueIsEmpty,
        ValueIsNotUnique,
        ValueIsNotValid,
        CharacterRestrictionIsNotValid
    }

    public interface IValidateName
    {
        bool ValidateName(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate, bool checkNameUnique, out MultilingualText invalidReason);
        /// <summary>
        /// Takes the same arguments as ValidateName but returns one of the ValidateState outcomes
        /// instead of a bool.
        /// </summary>
        ValidateState ValidateNameWithState(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate, bool checkNameUnique, out MultilingualText invalidReason);
    }
}
