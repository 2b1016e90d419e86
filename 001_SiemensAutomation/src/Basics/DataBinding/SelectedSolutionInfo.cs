using Siemens.Automation.Archiving;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Store the information of the selected solution
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class SelectedSolutionInfo
    {
        /// <summary>
        /// Currrent user input
        /// </summary>
        public string CurrentText
        {
            get { return m_CurrentText; }
            set { m_CurrentText = value; }
        }
        private string m_CurrentText;

        /// <summary>
        /// The value to fill into the textbox
        /// </summary>
        public string NewText
        {
            get { return m_NewText; }
            set { m_NewText = value; }
        }
        private string m_NewText;

        /// <summary>
        /// The selected solution
        /// </summary>
        public IAutoCompleteSolution SelectedSolution
        {
            get { return m_SelectedSolution; }
            set { m_SelectedSolution = value; }
        }
        /// <summary>
        /// Holds the chosen entry.
        /// </summary>
        private IAutoCompleteSolution m_SelectedSolution;

        /// <summary>
        /// The new curson position
        /// </summary>
        public int CursorPosition
        {
            get { return m_CursorPosition; }
            set { m_CursorPosition = value; }
        }
        /// <summary>
        /// The caret index to set after NewText is applied.
        /// </summary>
        private int m_CursorPosition;
    }
}
