/*
 * Reusability values, returned by IReferenceInfo.IsReusableReference; Undefined is zero.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum ReusableTypes
	{
		Undefined,
		NonReusable,
		Reusable,
		Default
	}
}
