/*
 * Bit flags telling validators which scenario they run in; single flags are powers of two, and a
 * few named members combine them in advance.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	[Flags]
	public enum ValidationScenario
	{
		None = 0,
		InvalidReasonRequired = 1,
		Filter = 2,
		ObjectInternalValue = 4,
		InvalidReasonRequiredAndObjectInternalValue = 5,
		CheckAlreadyDone = 8,
		ValidationES2RT = 0x10,
		InvalidReasonAndInternalValueAndES2RT = 0x15,
		HandleUnsecure = 0x20,
		IgnoreDifferentDevice = 0x40,
		ValidateAnyDevice = 0x80,
		ValidateObjectPickerTree = 0x100,
		ValidateObjectPickerList = 0x200,
		UseCache = 0x400,
		/// <summary>
		/// 1045 is 1024 + 16 + 4 + 1, that is UseCache, ValidationES2RT, ObjectInternalValue and
		/// InvalidReasonRequired together.
		/// </summary>
		InvalidReasonAndInternalValueAndES2RTAndUseCache = 1045,
		ConsistencyCheck = 2048,
		OpennessAPI = 4096,

		/// <summary>
		/// The object is validated for being added to a widget.
		/// </summary>
		AddToWidget = 8192
	}
}
