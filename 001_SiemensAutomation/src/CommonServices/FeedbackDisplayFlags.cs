/*
 * Where feedback appears, as flags: message box is 1, list is 2, and both combined are 3.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Flags]
    [Private]
    public enum FeedbackDisplayFlags
    {
        None = 0,

        MessageBox = 1,

        List = 2,

        MessageBoxAndList = MessageBox | List
    }
}
