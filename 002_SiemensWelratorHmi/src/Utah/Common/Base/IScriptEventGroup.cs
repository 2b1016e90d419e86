/*
 * Returns the script event group of an object as a string.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IScriptEventGroup
	{
		string GetScriptEventGroup();
	}
}
