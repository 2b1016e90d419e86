using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Siemens.Welrator.Hmi.Common
{
	/// <summary>
	/// Working context environment a configured service runs in.
	/// </summary>
	[Serializable]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[XmlType(Namespace="http://www.vendor.example/Services/2015/04/Hmi")]
	public enum ProjectTargetType
	{
		Project,
		Library,
		LibraryElement,
		Persistence,
	}
}
