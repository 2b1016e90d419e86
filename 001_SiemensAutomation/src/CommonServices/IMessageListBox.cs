namespace Siemens.Automation.CommonServices 
{
    using System;
    using Siemens.Automation.CommonTrace;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.FeedbackService;
    
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for IMessageBox.
    /// </summary>
    [Private]
    public interface IMessageListBox : IDisposable
    {
        /// <summary>
        /// Sets or retrieves the window title of the IMessageBox instance
        /// </summary>
        MultiLanguageString Title {get; set;}
        
        /// <summary>
        /// Sets or retrieves the message body text of the IMessageBox instance
        /// </summary>
        MultiLanguageString Label {get; set;}

        /// <summary>
        /// Clear the displayed messages
        /// </summary>
        void Clear();

        /// <summary>
        /// Add the message to the message window
        /// </summary>
        /// <param name="message">The message string to message window</param>
        void AddText(MultiLanguageString message);

        /// <summary>
        /// Makes a modal dialog to select the buttons displayed.
        /// </summary>
        void ShowDialog ();
    }
}
