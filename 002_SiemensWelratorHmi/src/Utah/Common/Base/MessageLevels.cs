/*
 * Message severity levels, ordered from Error (0) through Debug (3).
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum MessageLevels
	{
		Error,
		Warning,
		Info,
		Debug
	}
}
