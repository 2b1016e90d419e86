#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
#endregion
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	/// <summary>
	/// Sets/gets a property value from/to an transparent text proxy implementation.
	/// </summary>
	/// <remarks>
	/// This TPropertyAdapter isn't intended to use in the public surface of engineering, as it is of no use for Utah customers.
	/// TTPPropertyAdapter is just used within WinCC specific custom interface/widget implementations, where a IPropertyEntry obejct is needed, but can't be retrieved.
	/// </remarks>
	internal class TTPPropertyAdapter : IPropertyAdapter, IServiceProvider
	{
		/// <summary>
		/// The proxy holding every language of the text; this adapter reads and writes only the one
		/// culture parsed from the name.
		/// </summary>
		private readonly ITtpImplementation s_TransparentTextProxy;
		private readonly string s_Name;
		private readonly CultureInfo s_CultureInfo;
		private readonly ICommandProcessor s_CommandProcessor;

		public TTPPropertyAdapter(ITtpImplementation transparentTextProxy, string name, ICommandProcessor commandProcessor)
		{
			if (transparentTextProxy == null)
			{
				throw new System.ArgumentNullException("transparentTextProxy");
			}
			if (string.IsNullOrEmpty(name))
			{
				throw new System.ArgumentNullException("name");
			}
			if (commandProcessor == null)
			{
				throw new System.ArgumentNullException("commandProcessor");
			}

			// store the parameters
			s_TransparentTextProxy = transparentTextProxy;
			s_Name = name;
			s_CommandProcessor = commandProcessor;

			// get CultureInfo from the name if possible
			int iSepPosition = name.LastIndexOf('.');
			if (-1 < iSepPosition)
			{
				name = name.Substring(iSepPosition + 1); // get substring after the '.'
				int iLocaleId;
				if (int.TryParse(name, out iLocaleId)) // is the string convertable to an int 
				{
					s_CultureInfo = new CultureInfo(iLocaleId);
				}
				else // string is no int value
				{
					s_CultureInfo = new CultureInfo(name);
				}
			}
			else // can this situation appear ???
			{
				// bad luck use culture info from the name
				s_CultureInfo = new CultureInfo(name);
			}
		}




		#region IPropertyAdapter Members
		/// <summary>
		/// get/set the current property value
		/// </summary>
		public object PropertyValue
		{
			get
			{
				return s_TransparentTextProxy.GetText(s_CultureInfo);
			}
			set
			{
				SetValueWithCommand(value);
			}
		}

		/// <summary>
		/// To set the current property value but without creating a WorkingContextCommand as well as 
		/// without calling transaction support.
		/// </summary>
		/// <param name="value">value to set</param>
		public void SetValueWithoutCommand(object value)
		{
			// Bypasses the command processor, so no undo entry is recorded; a non-string value
			// throws InvalidCastException on the cast.
			s_TransparentTextProxy.SetText(s_CultureInfo, (string)value);
		}

		/// <summary>
		/// do not use the TypeConverter
		/// </summary>
		public TypeConverter TypeConverter
		{
			// The members below throw instead of returning defaults, so callers must not query
			// them on this adapter.
			get
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// no TypeEditor is preferred for TTP
		/// </summary>
		public object TypeEditor
		{
			get
			{
				throw new System.NotSupportedException(); 
			}
		}

		public bool ReadOnly
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		public bool Browsable
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		public bool Enable
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// property name
		/// </summary>
		public string PropertyName
		{
			get
			{
				return s_Name;
			}
		}

		/// <summary>
		/// implementation of ITransparentTextProxy
		/// </summary>
		public object PropertyOwner
		{
			get
			{
				return s_TransparentTextProxy;
			}
		}

		/// <summary>
		/// type of the property
		/// </summary>
		public System.Type PropertyType
		{
			get
			{
				return typeof(string);
			}
		}

		/// <summary>
		/// Subscriptions are accepted and dropped; this adapter never raises change notifications.
		/// </summary>
		event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
		{
			add { }
			remove { }
		}
		#endregion

		#region IServiceProvider Members
		public object GetService(System.Type serviceType)
		{
			throw new System.NotSupportedException();
		}
		#endregion


		private void SetValueWithCommand(object value)
		{
			// Only set new value if it differs from old value
			if (!object.Equals(value, PropertyValue))
			{
				// Start a WorkingContextCommand "Common.SetProperty" for property (transactable) manipulation
				ICommand command = s_CommandProcessor.CreateCommand("Common.SetProperty");
				command.CommandTarget = null;
				command.WorkingContext = null;
				// The command arguments carry this adapter, so the command writes back through the
				// culture-specific proxy.
				command.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);
				command.CommandObjects = new List<object>() { PropertyOwner };
				s_CommandProcessor.Execute(command);
				if (command.CommandResult.ReturnCode != CommandReturnCodes.Handled)
				{
					// no error shown, if command were aborted by user
					if (command.CommandResult.ReturnCode != CommandReturnCodes.ErrorAbort)
					{			
						throw new InvalidOperationException("Error executing " + "Common.SetProperty");
					}
				}
			}
		}
	}
}
