using System.Diagnostics;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// UI implementation for message cells that contain link labels.
    /// </summary>
    [PrivateAttribute]
    public sealed class MessageCellUILinkLabel : MessageCellUISimple
    {
        /// <summary>
        /// Loaded by name through MessageCellUISimple. These two strings must match the type and
        /// file of the link label control.
        /// </summary>
        private static string s_TypeName = "Siemens.Automation.FrameApplication.FeedbackUI.EmbeddedControls.LinkLabel";
        private static string s_AssemblyName = "Siemens.Automation.FrameApplication.dll";

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="dataContainer"></param>
        public MessageCellUILinkLabel(IMessageCellUILinkLabelDataContainer dataContainer)
            : base(dataContainer, s_AssemblyName, s_TypeName)
        { }
    }

    /// <summary>
    /// Data container implementation required for creating a message cell UI for the 
    /// link label provided in <see cref="MessageCellUILinkLabel"/>
    /// </summary>
    [PrivateAttribute]
    public sealed class MessageCellUILinkLabelDataContainer : IMessageCellUILinkLabelDataContainer
    {
        private readonly string m_ShellExecuteArgument;
        private readonly MultiLanguageString m_LabelText;
        
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="labelText"> The text of the link in the linklabel. Not null.</param>
        /// <param name="shellExecuteArgument">
        /// An argument to shell exectute that will be called when link is clicked.
        /// Not null or empty. No validity checks for the argument are performed.
        /// </param>
        public MessageCellUILinkLabelDataContainer(MultiLanguageString labelText, string shellExecuteArgument)
        {
            if (labelText == null)
            {
                throw new System.ArgumentNullException("labelText");
            }
            if (string.IsNullOrEmpty(shellExecuteArgument))
            {
                // Only null and empty are rejected. Whitespace or unusual strings pass through to
                // process start unchanged.
                throw new System.ArgumentException("Parameter value  must not be null or empty", "shellExecuteArgument");
            }

            m_LabelText = labelText;
            m_ShellExecuteArgument = shellExecuteArgument;
        }         

        MultiLanguageString IMessageCellUILinkLabelDataContainer.MultiLanguageText
        {
            get { return m_LabelText; }
        }

        System.Action IMessageCellUILinkLabelDataContainer.LinkClickedCallback
        {
            get
            {
                // Each property read returns a new delegate. The argument is run through the shell
                // with the default ProcessStartInfo settings, which use shell execute on .NET
                // Framework.
                return () =>
                {
                    try
                    {
                        // On .NET Framework, UseShellExecute defaults to true, so files, folders
                        // and URLs open with their associated program.
                        new Process
                        {
                            StartInfo = new ProcessStartInfo(m_ShellExecuteArgument)
                        }.Start();
                    }
                    catch (Win32Exception)
                    {
                        try
                        {
                            // use notepad.exe to try to open the file
                            // this should work in the most cases as every windows program should
                            // be able to open text files
                            new Process
                            {
                                // The argument is passed unquoted, so a path with spaces may be
                                // split by notepad's command line parsing.
                                StartInfo = new ProcessStartInfo("notepad.exe", m_ShellExecuteArgument)
                            }.Start();
                        }
                        // from MSDN: "If no application is associated with the specified file name extension 
                        // and the UseShellExecute property is false, the exception is thrown."
                        // so we catch it here as there is nothing left to try that would work on every system
                        catch (Win32Exception)
                        { }
                    }
                };
            }
        }
    }
}
