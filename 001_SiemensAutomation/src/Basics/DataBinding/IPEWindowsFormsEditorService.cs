namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using System.Windows.Forms;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides a services to Editors. UI components.
	/// </summary>
	[PublicUse]
	public interface IPEWindowsFormsEditorService
	{
		/// <summary>
		/// Drop down an control isn't modal, while a ShowDialog-Method is modal.
		/// </summary>
		/// <param name="control">Control to be displayed as DropDown.</param>
		void DropDownControl(Control control);

        /// <summary>
        /// Close dropdown.
        /// </summary>
		void CloseDropDown();

		/// <summary>
		/// Shows a form as dialog. 
		/// </summary>
		/// <param name="dialog">Form shown as dialog.</param>
		/// <returns>The DialogResult from the ShowDialog Method of Form.</returns>
		DialogResult ShowDialog(Form dialog);

		/// <summary>
		/// Event is raised when the Editor loses the focus or the Editor's ShowDialog method returned.
		/// </summary>
		event EventHandler<EditorServiceClosedEventArgs> Closed;

		/// <summary>
		/// Event is raised when the Editor is about to lose the focus or the Editor's ShowDialog method is about to return
		/// </summary>
		event EventHandler<EditorServiceClosingEventArgs> Closing;

        /// <summary>
        /// Hides an editor's acknowledge area.
        /// </summary>
        void HideAcknowledgeArea();
	}

	/// <summary>
	/// Provides information about the reason a drop down editor has been closed.
	/// </summary>
	[PublicUse]
	public enum EditorServiceCloseAction
	{
		/// <summary>
		/// The user clicked OK in a drop down editor dialog.
		/// </summary>
		OkClicked = 0x00,

		/// <summary>
		/// The user clicked Cancel in a drop down editor dialog.
		/// </summary>
		CancelClicked = 0x01,

		/// <summary>
		/// The user pressed ESC in a drop down editor dialog.
		/// </summary>
		EscPressed = 0x01,

		/// <summary>
		/// The user clicked outside the dialog.
		/// </summary>
		OutsideClicked= 0x02,

		/// <summary>
		/// Unknown reason.
		/// </summary>
		Unknown = 0x2,
	}
}
