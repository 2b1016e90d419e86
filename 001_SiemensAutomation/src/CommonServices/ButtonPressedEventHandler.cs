/*
 * Handler signature for button-press events; IMessageBox.ButtonPressed uses it.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
