using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Event args for editor service close notification
    /// </summary>
    [PublicUse(PublicUseKind.InternalOnly)] 
    public class EditorServiceClosingEventArgs: EventArgs
    {
        private readonly EditorServiceCloseAction m_CloseAction; 
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorServiceClosingEventArgs"/> class.
        /// </summary>
        /// <param name="cancelClosing">if set to <c>true</c> [cancel closing].</param>
        /// <param name="closeAction">The close action.</param>
        public EditorServiceClosingEventArgs(bool cancelClosing, EditorServiceCloseAction closeAction)
        {
            // A handler sets this to true to keep the editor open; the caller reads it back after
            // raising the event.
            CancelEditorClose = cancelClosing;
            m_CloseAction = closeAction;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [cancel editor close].
        /// </summary>
        /// <value><c>true</c> if [cancel editor close]; otherwise, <c>false</c>.</value>
        public bool CancelEditorClose { get; set; }

        /// <summary>
        /// Gets the close action of the editor
        /// </summary>
        public EditorServiceCloseAction CloseAction
        {
            get
            {
                return m_CloseAction; 
            }
        }
    }
}
