using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Provides services by type or by type name and takes services added at run time.
	/// </summary>
	public interface IHmiServiceProvider : IServiceProvider
	{
		object GetService(string serviceTypeName);

		[Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
		void AddServiceDynamic(Type serviceType, object serviceInstance);

		[Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
		void RemoveServiceDynamic(Type serviceType);
	}
}
