/*
 * An ISite that also exposes an HMI object, read-only.
 */
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IUtahSite : ISite
	{
		IHmiObject HmiObject { get;}
	}
}
