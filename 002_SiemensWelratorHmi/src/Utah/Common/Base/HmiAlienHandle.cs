/*
 * Extends the object handle with an optional device. When a device is given, the target comes from
 * the device and the environment root and environment type come from the device's handle;
 * otherwise the base handle supplies them. The HMI object is resolved from the core object and
 * device through a shared lookup, and its instance proxy is then taken.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class HmiAlienHandle : HmiObjectHandle
	{
		public override IHmiObject Device
		{
			get;
		}

		public override ICoreObject EnvironmentRootObject
		{
			get
			{
				if (Device == null)
				{
					return base.EnvironmentRootObject;
				}
				return Device.Handle.EnvironmentRootObject;
			}
		}

		public override EnvironmentType EnvironmentType
		{
			get
			{
				return Device?.Handle.EnvironmentType ?? base.EnvironmentType;
			}
		}

		public override bool IsHmiObject
		{
			get
			{
				return true;
			}
		}

		public override ICoreObject Target
		{
			get
			{
				if (Device == null)
				{
					return base.Target;
				}
				return Device.Target;
			}
		}

		protected HmiAlienHandle(ICoreObject coreObject, string hmiTypeFullName, IHmiObject device)
			: base(coreObject, hmiTypeFullName)
		{
			Device = device;
		}

		public override IHmiObject GetHmiBaseObject()
		{
			return HmiObjectConstants.GetHmiBaseObjectFromCoreObject(CoreObject, Device);
		}

		public override IHmiObject GetHmiObject()
		{
			// Yields null when the base object lookup returns null, instead of throwing.
			return GetHmiBaseObject()?.InstanceProxy;
		}
	}
}
