using Siemens.Automation.UI.Controls;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Implemented by controls in the hmi tool that want to use
	/// the help file and help toolbar initialization of IHmiHelpManager
	/// </summary>
	public interface IHmiHelpObjectSupport
	{
		/// <summary>
		/// Supplies the support type
		/// </summary>
		HelpSupportType GetSupportType();

		/// <summary>
		/// for a given object return the help topic id
		/// </summary>
		/// <param name="sender">the proeprty grid control</param>
		/// <param name="eventArgs">additional tooltip info</param>
		string GetHelpKey(object sender, ToolTipInfoEventArgs eventArgs);

		/// <summary>
		/// for a given object return the extended help
		/// </summary>
		/// <param name="sender">the proeprty grid control</param>
		/// <param name="eventArgs">additional tooltip info</param>
		string GetHelpString(object sender, ToolTipInfoEventArgs eventArgs);

		/// <summary>
		/// returns the Help file for HmiObject this is of
		/// </summary>
		/// <param name="sender">the object (mostly an HmiBaseProperty)</param>
		string HelpFile(object sender);

		/// <summary>
		/// Method to get a literal of a key
		/// </summary>
		/// <param name="sender">the proeprty grid control</param>
		/// <param name="key">key</param>
		string GetActualValue(object sender, string key);

		/// <summary>
		/// Gets the rectangle of the current property grid control which help is
		/// supported to be display
		/// </summary>
		/// <param name="sender">the proeprty grid control</param>
		Rectangle GetHelpObjectRectangle(object sender);
	}
}
