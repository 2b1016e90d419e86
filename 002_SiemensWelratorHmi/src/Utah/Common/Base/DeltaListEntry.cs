/*
 * Records one change entry as an old and a new object handle plus a property name, all freely
 * settable and stored without checks.
 */
using System.CodeDom.Compiler;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class DeltaListEntry
	{
		/// <summary>
		/// All three fields start null, and no constructor requires a value.
		/// </summary>
		private HmiObjectHandle m_OldObject;

		private HmiObjectHandle m_NewObject;

		private string m_PropertyName;

		public HmiObjectHandle OldObject
		{
			get
			{
				return m_OldObject;
			}
			set
			{
				m_OldObject = value;
			}
		}

		public HmiObjectHandle NewObject
		{
			get
			{
				return m_NewObject;
			}
			set
			{
				m_NewObject = value;
			}
		}

		public string PropertyName
		{
			get
			{
				return m_PropertyName;
			}
			set
			{
				m_PropertyName = value;
			}
		}
	}
}
