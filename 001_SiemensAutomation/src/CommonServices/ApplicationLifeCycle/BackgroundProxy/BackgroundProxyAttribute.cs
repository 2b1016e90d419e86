using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy
{
	/// <summary>
	/// This attribute is used to annotate a method below a COMServices component with meta information.
	/// You typically only need this attribute if you have to store the result of your method call and use it in later interface calls.
	/// To use background proxying annotate your method with this attribute. Get back a proxy and use it instead of the original object.
	/// In your original object use the gained proxy, if isNewProxyObject is equals true.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	[Private]
	public sealed class BackgroundProxyAttribute : Attribute
	{
		/// <summary>
		/// Interface and method names stay null when the single-argument constructor is used.
		/// </summary>
		private BackgroundProxyBehaviour m_Behaviour;
		private string m_Interface;
		private string m_Method;

		public BackgroundProxyBehaviour Behaviour
		{
			get { return m_Behaviour; }
		}

		public string CallingInterface
		{
			get { return m_Interface; }
		}

		public string CallingMethod
		{
			get { return m_Method; }
		}

		public BackgroundProxyAttribute(BackgroundProxyBehaviour behaviour)
		{
			m_Behaviour = behaviour;
		}

		/// <summary>
		/// When an interface and method are given, both must be non-empty.
		/// </summary>
		public BackgroundProxyAttribute(BackgroundProxyBehaviour behaviour, string interfaceName, string methodName)
		{
			if (string.IsNullOrEmpty(interfaceName))
			{
				// An empty string is also reported as ArgumentNullException, not
				// ArgumentException.
				throw new ArgumentNullException("interfaceName", "The parameter interfaceName is null or empty");
			}

			if (string.IsNullOrEmpty(methodName))
			{
				throw new ArgumentNullException("methodName", "The parameter methodName is null or empty");
			}

			m_Behaviour = behaviour;
			m_Interface = interfaceName;
			m_Method = methodName;
		}
	}
}
