using System;
using Siemens.Automation.ComponentContracts;
using System.Windows.Forms;


namespace Siemens.Automation.Basics.DataBinding
{

    /// <summary>
    /// FontPickerSelectedSolution
    /// </summary>
    [PublicImplements(PublicImplementsKind.InternalOnly)]
    public class FontPickerSelectedSolution : IAutoCompletionSelectedSolution
    {
        readonly Control m_Control;
        readonly ISelectedSolutionListener m_SelectedSolutionListener;

        /// <summary>
        /// FontPickerSelectedSolution.
        /// </summary>
        /// <param name="control">The controll that recieves the AutocompleteSolution. Normally that is what the End - User selects from the drop down list.</param>
        /// <param name="solutionProvider">The object that provies values for the recieved control. For example if you are bringing up a valid namespace to the user if they are typing in a combobox, the solution provider is the object that returns the valid namespace, full or parsial to the combo box to desplay.</param>
        /// <param name="solutionListener"></param>

        public FontPickerSelectedSolution(Control control, FontPickerSolutionProvider solutionProvider, ISelectedSolutionListener solutionListener)
        {
            if (null == control)
            {
                throw new ArgumentNullException("control");
            }

            // The provider is checked but not stored.
            if (null == solutionProvider)
            {
                throw new ArgumentNullException("solutionProvider");
            }
            m_Control = control;
            m_SelectedSolutionListener = solutionListener;
        }

        /// <summary>
        /// Passes the solution the user picked to the listener, with the control's current text
        /// and the picked font's name as the new text.
        /// </summary>
        /// <param name="value">The picked <see cref="IAutoCompleteSolution"/>.</param>
        public void SetSolution(object value)
        {
            var solution = value as IAutoCompleteSolution;
            if (null == solution)
            {
                throw new ArgumentException("Expected an IAutoCompleteSolution.", "value");
            }
            UpdateSelectedSolutionToListener(m_SelectedSolutionListener, solution, m_Control.Text, ((System.Drawing.Font)solution.Solution).Name);
        }


        /// <summary>
        /// Informs all the listners of the component that there was a selection made by the user. 
        /// Component Developers, Owners, testing should verify if this is affected with the event  handler associated with their control.  
        /// This will affect the SelectedText and SelectedIndex and will raise the appropriate events.
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="obj"></param>
        /// <param name="currentText"></param>
        /// <param name="newText"></param>
        SelectedSolutionInfo UpdateSelectedSolutionToListener(ISelectedSolutionListener listener, IAutoCompleteSolution obj, string currentText, string newText)
        {
            SelectedSolutionInfo selectedSolution = null;
            if (null != listener)
            {
                selectedSolution = new SelectedSolutionInfo();
                selectedSolution.CurrentText = currentText;
                // The cursor is placed at the end of the inserted text, e.g. length 5 for "Arial".
                selectedSolution.CursorPosition = newText.Length;
                selectedSolution.SelectedSolution = obj;
                selectedSolution.NewText = newText;
                // With no listener nothing is sent and null is returned.
                listener.OnSolutionSelected(selectedSolution);
            }
            return selectedSolution;
        }

    }
}
