/*
 * Failure kinds for thread synchronization: canceled, timed out, or another error.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum ThreadSynchronizerErrors
	{
		Canceled,
		Timeout,
		Error
	}
}
