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
	public class ClassConfigurationTypeServiceList
	{
		
		private string[] serviceIdField;
		
		[XmlElement("ServiceId", DataType="token")]
		public string[] ServiceId
		{
			get
			{
				return this.serviceIdField;
			}
			set
			{
				this.serviceIdField = value;
			}
		}
	}
}
