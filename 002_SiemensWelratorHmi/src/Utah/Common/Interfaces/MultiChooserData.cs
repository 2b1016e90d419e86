/*
 * Serializable pair of strings, a type name and a value kept as text, with a parameterless
 * constructor and settable properties; neither value is checked, so either may be null.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Interfaces
{
	using System;


	[Serializable]
	public class MultiChooserData
	{
		private string m_ApplicableTypeName;
		private string m_ValueAsString;

		public MultiChooserData()
		{
		}

		public MultiChooserData(string applicableTypeName, string valueAsString)
		{
			this.m_ApplicableTypeName = applicableTypeName;
			this.m_ValueAsString = valueAsString;
		}

		public string ApplicableTypeName
		{
			get { return m_ApplicableTypeName; }
			set { m_ApplicableTypeName = value; }
		}

		public string ValueAsString
		{
			get { return m_ValueAsString; }
			set { m_ValueAsString = value; }
		}
	}

}
