/*
 * Validation style choices: none, filter-based or callback-based, with None as zero.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum ValidationStyle
	{
		None,
		Filter,
		Callback
	}
}
