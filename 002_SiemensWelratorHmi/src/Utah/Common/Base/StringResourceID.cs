/*
 * Identifiers for input-validation message texts; NoMessageTextFound is zero and the rest count
 * upward one by one.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum StringResourceID
	{
		NoMessageTextFound = 0,
		OnlyNumericCharacters,
		InputDeadCharacters,
		InputValidCharacters,
		MaxLengthCharacters,
		MinMaxLimit,
		WrongFormatForType,
		ValueOverflowForType,
		NoThousandsSeparatorAllowed,
		BlockedChars
	}
}
