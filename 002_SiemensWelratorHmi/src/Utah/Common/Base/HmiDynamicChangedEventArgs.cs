using System;
using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// EventArgs as needed by HmiObjectDynamic
	/// This class contains the inforamtions what exactly has changed in the CoreObject TreeLayer
	/// </summary>
	public class HmiDynamicChangedEventArgs : EventArgs
	{
		private TypeOfChange m_TypeOfChange;
		private CoreObjectEventArgs m_CoreArgs;
		private IHmiObject m_HmiObject;

		/// <summary>
		/// No argument is checked, so CoreArgs and HmiObject can be null if callers pass null.
		/// </summary>
		public HmiDynamicChangedEventArgs( TypeOfChange typeOfChange, CoreObjectEventArgs coreArgs, IHmiObject hmiObject)
		{
			m_TypeOfChange	= typeOfChange;
			m_CoreArgs		= coreArgs;
			m_HmiObject		= hmiObject;
		}
        
		/// <summary>
		/// what kind of change occcurred? one of TypeOfChange
		/// </summary>
		public TypeOfChange TheTypeOfChange
		{
			get {return m_TypeOfChange;}
		}

		/// <summary>
		/// eventargs for the core object, that has changed;
		/// </summary>
		public CoreObjectEventArgs CoreArgs
		{
			get {return m_CoreArgs;}
		}

		/// <summary>
		/// the HmiObjectDynamic that owns the core object
		/// </summary>
		public IHmiObject HmiObject
		{
			get {return m_HmiObject;}
		}
	}
}
