using System;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	/// <summary>
	/// Accepts a paste or a drop onto one editable property, converting and validating the incoming
	/// value first.
	/// </summary>
	[PublicUse]
	public sealed class PropertyClipboardTarget :
		IClipboardTarget
	{
		/// <summary>
		/// Error sink that discards everything; validation is called only to get its yes or no.
		/// </summary>
		private sealed class DummyErrorInfo : IErrorInfo
		{
			public string ErrorDescription { get { return string.Empty; } set { } }
			public ErrorState ErrorState { get { return ErrorState.Normal; } set { } }
		}

		/// <summary>
		/// Shared by every validation call because it holds no state.
		/// </summary>
		private static readonly IErrorInfo s_SharedDummyErrorInfo = new DummyErrorInfo();

		private readonly bool m_IsLinkProperty;
		private readonly IPropertyAdapter m_PropertyAdapter;

		internal const string FormatterCacheCommandParameterName = "FormatterCache";

		public PropertyClipboardTarget(IPropertyAdapter propertyAdapter, bool isLinkProperty)
		{
			if (propertyAdapter == null)
			{
				throw new ArgumentNullException("propertyAdapter", "Cannot use PropertyClipboardTarget without a valid property adapter");
			}

			m_PropertyAdapter = propertyAdapter;
			m_IsLinkProperty = isLinkProperty;
		}

		void IClipboardTarget.DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			if (dragEventArgs == null)
			{
				throw new ArgumentNullException("dragEventArgs");
			}

			// Link properties take a linked object and accept only Link; other properties accept
			// only Move.
			var effectToSet = m_IsLinkProperty ? DragDropEffects.Link : DragDropEffects.Move;
			// Masking with the source's allowed effects yields None when the source does not offer
			// the required effect.
			effectToSet &= dragEventArgs.AllowedEffect;
			if (effectToSet != DragDropEffects.None)
			{
				// The value is assigned only when a drop is allowed and produced a non-null value.
				if (!IsDropOrPasteAllowed(formatterCache, out var resultingPropertyValue))
				{
					effectToSet = DragDropEffects.None;
				}
				else if (resultingPropertyValue != null)
				{
					m_PropertyAdapter.PropertyValue = resultingPropertyValue;
				}
			}

			dragEventArgs.Effect = effectToSet;
		}

		void IClipboardTarget.DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			if (dragEventArgs == null)
			{
				throw new ArgumentNullException("dragEventArgs");
			}

			var effectToSet = m_IsLinkProperty ? DragDropEffects.Link : DragDropEffects.Move;

			effectToSet &= dragEventArgs.AllowedEffect;

			// The value is computed only to check it; drag-over never changes the property.
			dragEventArgs.Effect = (effectToSet == DragDropEffects.None) || !IsDropOrPasteAllowed(formatterCache, out var resultingPropertyValue) ? DragDropEffects.None : effectToSet;
		}

		CommandResult IClipboardTarget.DoPasteExecute(ICommand command)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}

			using (var utility = GetClipboardUtility(command))
			{
				if (IsDropOrPasteAllowed(utility.FormatterCache, out var resultingPropertyValue))
				{
					if (resultingPropertyValue != null)
					{
						m_PropertyAdapter.PropertyValue = resultingPropertyValue;
					}
				}
			}

			// Reported as handled even when nothing was pasted.
			return new CommandResult(CommandReturnCodes.Handled);
		}

		void IClipboardTarget.DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
		{
			if (updateUi == null)
			{
				throw new ArgumentNullException("updateUi");
			}

			using (var utility = GetClipboardUtility(command))
			{
				updateUi.Enabled = IsDropOrPasteAllowed(utility.FormatterCache, out var resultingPropertyValue);
			}
		}

		private static string GetAvailableTextFormat(IDataObject dataObject)
		{
			// The first format present in this order wins, so Unicode text is preferred over the
			// ANSI and OEM forms.
			foreach (var format in new[] { DataFormats.UnicodeText, DataFormats.StringFormat, DataFormats.Text, DataFormats.OemText })
			{
				if (dataObject.GetDataPresent(format))
				{
					return format;
				}
			}

			return null;
		}

		private static IClipboardUtility GetClipboardUtility(ICommand command)
		{
			// With the command queue involved, it is difficult to use the clipboard service instance: The instance, which created the command
			// is referenced by the command implementation. But when processing the queue, the command is executed on a different service instance.
			if (command.Arguments[FormatterCacheCommandParameterName] is IFormatterCache cache)
			{
				return ClipboardUtility.CreateDestinationSiteUtility(cache);
			}
			return ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext);
		}

		private object GetPropertyValue(object sourceObject)
		{
			// Return the property with the given name
			return GetService<IPropertyContainer>(sourceObject)?[m_PropertyAdapter.PropertyName]?.PropertyValue;
		}

		private static T GetService<T>(object serviceProvider)
			where T : class
		{
			// Null when the object is not an IServiceProvider or does not offer T.
			return (serviceProvider as IServiceProvider)?.GetService(typeof(T)) as T;
		}

		private bool IsDropOrPasteAllowed(IFormatterCache formatterCache, out object newPropertyValue)
		{
			// Check for property access
			if (m_PropertyAdapter.ReadOnly)
			{
				newPropertyValue = null;
				return false;
			}

			// Import any data from the clipboardservice
			using (var utility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
			{
				// Without a formatter the data is treated as plain text.
				if (utility.Formatter == null)
				{
					// No supporting component system formatter is present, so handle the case with any text source
					return IsTextDropOrPasteAllowed(utility, out newPropertyValue);
				}
				return IsObjectDropOrPasteAllowed(utility, out newPropertyValue);
			}
		}

		private bool IsObjectDropOrPasteAllowed(IClipboardUtility utility, out object resultingPropertyValue)
		{
			resultingPropertyValue = null;
			// Get the IIndependentFormatter with ...
			var formatter = utility.Formatter;

			// ... all the objects that are marked as selected
			var selTypes = formatter.ClipboardTypeDescriptors.GetFilteredCollection(ClipboardObjectRoleFilter.MatchSelected);

			// First of all check if the number of selected types is valid one object has to be selected
			if (selTypes.Count != 1 || selTypes[0].GetInstanceCount(ClipboardObjectRoles.SelectedObject) != 1)
			{
				// No object or more than one is selected, so pass the data to the usual text drop handling
				return IsTextDropOrPasteAllowed(utility, out resultingPropertyValue);
			}

			// get the objects to be pasted from the clipboard
			object sourceObject = null;
			var objects = formatter.GetClipboardObjects();
			// With zero or several clipboard objects the source stays null, and GetPropertyValue
			// then returns null.
			if (objects.Count == 1)
			{
				sourceObject = objects[0].RealObject;
			}

			// Get the instance if this is a property link and otherwise the value
			var newPropertyValue = m_IsLinkProperty ? sourceObject : GetPropertyValue(sourceObject);
			if (newPropertyValue == null)
			{
				return false;
			}

			// Check for a type converter for the value type
			if (!m_PropertyAdapter.PropertyType.IsInstanceOfType(newPropertyValue))
			{
				var converter = m_PropertyAdapter.TypeConverter;
				if (converter != null && converter.CanConvertFrom(newPropertyValue.GetType()))
				{
					newPropertyValue = converter.ConvertFrom(newPropertyValue);
				}
			}

			resultingPropertyValue = newPropertyValue;
			// A null value is refused here, whether from conversion or lookup.
			return newPropertyValue != null && ValidateValue(newPropertyValue);
		}

		private bool IsTextDropOrPasteAllowed(IClipboardUtility utility, out object resultingPropertyValue)
		{
			// Get any text source available so far
			var format = GetAvailableTextFormat(utility.DataObject);
			if (format == null)
			{
				resultingPropertyValue = null;
				return false;
			}

			// Get the text regarding the property type and an existing type converter
			if (m_PropertyAdapter.PropertyType == typeof(string))
			{
				resultingPropertyValue = utility.DataObject.GetData(format);
			}
			else
			{
				var converter = m_PropertyAdapter.TypeConverter;
				try
				{
					resultingPropertyValue = converter != null && converter.CanConvertFrom(typeof(string))
						? converter.ConvertFromString((string)utility.DataObject.GetData(format))
						: null;
				}
				catch (Exception)
				{
					// Text that the converter cannot parse is refused.
					resultingPropertyValue = null;
				}
			}
			return resultingPropertyValue != null && ValidateValue(resultingPropertyValue);
		}

		private bool ValidateValue(object newPropertyValue)
		{
			// Validate the match between value and ranges
			var validateValue = GetService<IPropertyValidateValue>(m_PropertyAdapter);
			// With no validation service, every value is accepted; only an explicit false rejects
			// it.
			return validateValue?.ValidateValue(newPropertyValue, null, null, s_SharedDummyErrorInfo) != false;
		}
	}
}
