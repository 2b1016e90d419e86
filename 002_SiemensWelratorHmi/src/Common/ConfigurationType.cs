using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Siemens.Welrator.Hmi.Common
{
	/// <summary>
	/// Kind of provider a services configuration entry is meant for.
	/// </summary>
	[Serializable]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[XmlType(Namespace="http://www.vendor.example/Services/2015/04/Hmi")]
	public enum ConfigurationType
	{
		Manager,
		Service,
	}
}
