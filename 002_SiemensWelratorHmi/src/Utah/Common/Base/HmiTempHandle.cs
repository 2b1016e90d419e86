/*
 * Represents an HMI object given as a raw value. Target, environment root, environment type,
 * subtype, deleted flag and initial name come straight from constructor arguments. The core object
 * is produced on first request by passing the stored context and value to the converter plugin.
 * Event listener calls are ignored, and the filter and validation hooks accept every context and
 * device.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class HmiTempHandle : HmiObjectHandle
	{
		private readonly ITypeDescriptorContext s_Context;

		public object Value
		{
			get
			{
				return s_Value;
			}
		}

		private readonly object s_Value;

		private readonly IHmiObjectHandleTypeConverterPlugin s_Plugin;

		private bool m_coreObjectCreated;

		private readonly ICoreObject s_Target;

		private readonly ICoreObject s_EnvironmentRootObject;

		private readonly EnvironmentType s_EnvironmentType;

		private readonly string s_PeSubType;

		private readonly bool s_IsDeleted;

		private readonly string s_ObjName;

		/// <summary>
		/// plugin, context and value must be non-null or ArgumentNullException is thrown; the
		/// remaining arguments are stored unchecked and returned as-is by the overriding
		/// properties.
		/// </summary>
		public HmiTempHandle(IHmiObjectHandleTypeConverterPlugin plugin, ITypeDescriptorContext context, object value, string hmiTypeFullName, ICoreObject target, ICoreObject environmentRootObject, EnvironmentType environmentType, string peSubType, bool isDeleted, string objName)
			: base(hmiTypeFullName)
		{
			if (plugin == null)
			{
				throw new ArgumentNullException("plugin");
			}
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			s_Plugin = plugin;
			s_Context = context;
			s_Value = value;
			s_Target = target;
			s_EnvironmentRootObject = environmentRootObject;
			s_EnvironmentType = environmentType;
			s_PeSubType = peSubType;
			s_IsDeleted = isDeleted;
			s_ObjName = objName;
		}

		public override void AddEventListener(IContext context, string eventName, Delegate listener)
		{
		}

		public override void RemoveEventListener(IContext context, string eventName, Delegate listener)
		{
		}

		/// <summary>
		/// Reports no value match for any handle passed in, including another handle built from the
		/// same value.
		/// </summary>
		protected override bool DoValueEquals(HmiObjectHandle value)
		{
			return false;
		}

		protected override string InternalGetHmiTypeFullName()
		{
			// Returns null while no core object is held, and otherwise defers to the base
			// implementation.
			if (InternalCoreObject == null)
			{
				return null;
			}
			return base.InternalGetHmiTypeFullName();
		}

		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public override ICoreObject Target
		{
			get
			{
				return s_Target;
			}
		}

		public override ICoreObject EnvironmentRootObject
		{
			get
			{
				return s_EnvironmentRootObject;
			}
		}

		public override EnvironmentType EnvironmentType
		{
			get
			{
				return s_EnvironmentType;
			}
		}

		public override string PeSubType
		{
			get
			{
				return s_PeSubType;
			}
		}

		public override bool IsDeleted
		{
			get
			{
				return s_IsDeleted;
			}
		}

		public override string ObjName
		{
			get
			{
				// Returns the constructor's name until DoGetCoreObject has run. After that the
				// base name is used, even if creation produced no core object.
				if (m_coreObjectCreated)
				{
					return base.ObjName;
				}
				return s_ObjName;
			}
		}

		protected override ICoreObject DoGetCoreObject()
		{
			// Creation is attempted once only. The flag is set even when the plugin yields no
			// handle, so a null result is kept and not retried on later calls.
			if (!m_coreObjectCreated)
			{
				CoreObject = CreateCoreObject();
				m_coreObjectCreated = true;
			}
			return InternalCoreObject;
		}

		protected override bool DoMatchesInstanceFilter(IContext context, IHmiObject device)
		{
			return true;
		}

		protected override bool DoIsCoreTypeAllowed(IContext context, IHmiObject device)
		{
			return true;
		}

		protected override bool DoValidateBasicConditions(IContext context, IHmiObject device)
		{
			return true;
		}

		public override string CoreObjectTypeName
		{
			get
			{
				// The type name is looked up in the manager host of the context instance, keyed by
				// the HMI type name. The result is null if the instance is not an IHmiObject or if
				// the lookup returns null.
				if (s_Context.Instance is IHmiObject hmiObject)
				{
					IHmiObjects hmiObjects = hmiObject.ManagerHost[InternalGetHmiTypeFullName()];
					if (hmiObjects != null)
					{
						return hmiObjects.ManagerInfo.PeCreationObjectTypeInfo.FullName;
					}
				}
				return null;
			}
		}

		public override string ToString()
		{
			// s_Value is non-null because of the constructor check, so the call always has a
			// receiver.
			return s_Value.ToString();
		}

		private ICoreObject CreateCoreObject()
		{
			HmiObjectHandle output;
			s_Plugin.ConvertFrom(s_Context, s_Value, out output);
			// A conversion that produces no handle leads to a null core object; otherwise the
			// converted handle's core object is used.
			if (!(output != null))
			{
				return null;
			}
			return output.CoreObject;
		}
	}
}
