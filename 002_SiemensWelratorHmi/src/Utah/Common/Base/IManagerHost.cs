/*
 * Looks up an IHmiObjects manager by System.Type or by type-name string, through either indexers
 * or GetManager methods.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IManagerHost
	{
		IHmiObjects this[System.Type hmiType] { get; }
		IHmiObjects this[string typeName] { get; }

		IHmiObjects GetManager(System.Type hmiType);
		IHmiObjects GetManager(string typeName);
	}
}
