/*
 * Bit flags for parameter options, where each named member except None is a distinct power of two.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	[Flags]
	public enum ParameterFlags
	{
		None = 0,
		Index = 1,
		String = 2,
		ExtendedState = 4,
		DynamicsBLMO = 8,
		TransparentTextProxy = 16,
		TTPUseGetRelatedObjects = 32
	}
}
