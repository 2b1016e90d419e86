using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// Use this interface if you want to provide your own messagebox to
    /// fit to your specific needs of design. Single threaded and multithreaded
    /// environments are supported.
    /// <note>
    /// It is not recommended to have more than one instance of the MessageBox! (see TF #192307)
    /// </note>
    [InternalUse]
    public interface IMessageBox : IDisposable
    {
        /// <summary>
        /// The cell and context whose message the box displays.
        /// </summary>
        IMessageCell MessageCell { get; set; }

        /// <summary>
        /// Context that the displayed message belongs to.
        /// </summary>
        IFeedbackContext FeedbackContext { get; set; }

        /// <summary>
        /// Gets or sets the decorating icon of the message box.
        /// </summary>
        MessageBoxIcon Icon { get; set; }

        /// <summary>
        /// Provides a text to be filled into the regexp pattern.
        /// </summary>
        string EditText { get; set; }

        /// <summary>
        /// Gets or sets the checkbox display text and content.
        /// 
        /// <para>
        /// In order to act properly this value should be set before the message
        /// dialog is windows controls are created (calling <see cref="Show()"/>).
        /// </para>
        /// </summary>
        bool CheckboxValue { get; set; }

        /// <summary>
        /// Contains symbolic name of the button pressed.
        /// </summary>
        string Result { get; }

        /// <summary>
        /// Gets the result of user's response to message.
        /// 
        /// <para>
        /// Containes index of the enclosed button pressed.</para>
        /// </summary>
        int ResultIndex { get; } // Index of pressed button

        /// <summary>
        /// Pressing one of the listed buttons does not close the window.
        /// </summary>
        void SetNoCloseWindowButtons(params string[] buttonResourceIds);

        /// <summary>
        /// Returns the buttons set by SetNoCloseWindowButtons.
        /// </summary>
        string[] GetNoCloseWindowButtons();

        /// <summary>
        /// Raised for each button press, including buttons that leave the window open.
        /// </summary>
        event ButtonPressedEventHandler ButtonPressed;

        /// <summary>
        /// Displays the box and returns the symbolic name of the pressed button, which is also
        /// stored in Result.
        /// </summary>
        string Show();
    }
}
