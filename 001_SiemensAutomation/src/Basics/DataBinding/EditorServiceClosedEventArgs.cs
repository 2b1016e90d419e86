using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Event args for editor service closed notification
    /// </summary>
    [PublicUse(PublicUseKind.InternalOnly)] 
    public class EditorServiceClosedEventArgs: EventArgs
    {
        /// <summary>
        /// Set only through the public constructor; the private one keeps arguments from being
        /// created without an action.
        /// </summary>
        private EditorServiceCloseAction m_CloseAction;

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

        /// <summary>
        /// CTOR
        /// </summary>
        private EditorServiceClosedEventArgs()
        {           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorServiceClosedEventArgs"/> class.
        /// </summary>
        /// <param name="closeAction">The close action.</param>
        public EditorServiceClosedEventArgs(EditorServiceCloseAction closeAction)
        {
            m_CloseAction = closeAction; 
        }


    }
}
