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
	[XmlType(Namespace="http://www.vendor.example/Services/2015/04/Hmi")]
	public class ClassConfigurationType
	{
		
		private ServiceConfigurationType serviceConfigurationField;
		
		private ClassConfigurationTypeServiceList serviceListField;
		
		public ServiceConfigurationType ServiceConfiguration
		{
			get
			{
				return this.serviceConfigurationField;
			}
			set
			{
				this.serviceConfigurationField = value;
			}
		}
		
		public ClassConfigurationTypeServiceList ServiceList
		{
			get
			{
				return this.serviceListField;
			}
			set
			{
				this.serviceListField = value;
			}
		}
	}
}
