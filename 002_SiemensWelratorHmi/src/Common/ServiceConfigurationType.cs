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
	public class ServiceConfigurationType
	{
		
		private string classNameField;
		
		private string assemblyNameField;
		
		private ConfigurationType serviceTypeField;
		
		private ProjectTargetType[] environmentToRunInField;
		
		private string[] scopesField;
		
		private LayerToRunInType layerToRunInField;
		
		private bool startImmediatelyField;
		
		public ServiceConfigurationType()
		{
			this.startImmediatelyField = false;
		}
		
		[XmlElement(DataType="token")]
		public string ClassName
		{
			get
			{
				return this.classNameField;
			}
			set
			{
				this.classNameField = value;
			}
		}
		
		public string AssemblyName
		{
			get
			{
				return this.assemblyNameField;
			}
			set
			{
				this.assemblyNameField = value;
			}
		}
		
		public ConfigurationType ServiceType
		{
			get
			{
				return this.serviceTypeField;
			}
			set
			{
				this.serviceTypeField = value;
			}
		}
		
		[XmlElement("EnvironmentToRunIn")]
		public ProjectTargetType[] EnvironmentToRunIn
		{
			get
			{
				return this.environmentToRunInField;
			}
			set
			{
				this.environmentToRunInField = value;
			}
		}
		
		[XmlArrayItem("Scope", IsNullable=false)]
		public string[] Scopes
		{
			get
			{
				return this.scopesField;
			}
			set
			{
				this.scopesField = value;
			}
		}
		
		public LayerToRunInType LayerToRunIn
		{
			get
			{
				return this.layerToRunInField;
			}
			set
			{
				this.layerToRunInField = value;
			}
		}
		
		[DefaultValue(false)]
		public bool StartImmediately
		{
			get
			{
				return this.startImmediatelyField;
			}
			set
			{
				this.startImmediatelyField = value;
			}
		}
	}
}
