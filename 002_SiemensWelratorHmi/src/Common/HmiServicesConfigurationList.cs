using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Siemens.Welrator.Hmi.Common
{
	[Serializable]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType=true, Namespace="http://www.vendor.example/Services/2015/04/Hmi")]
	[XmlRoot(Namespace="http://www.vendor.example/Services/2015/04/Hmi", IsNullable=false)]
	public class HmiServicesConfigurationList
	{
		
		private ClassConfigurationType[] classConfigurationField;
		
		[XmlElement("ClassConfiguration")]
		public ClassConfigurationType[] ClassConfiguration
		{
			get
			{
				return this.classConfigurationField;
			}
			set
			{
				this.classConfigurationField = value;
			}
		}
	}
}
