// Stand-in for the host's UI controls (Siemens.Automation.UI.Controls): the tooltip request that a control
// raises and the kinds of help a control supports, as the HMI help interfaces name them.
using System;

namespace Siemens.Automation.UI.Controls
{
    /// <summary>A control asks for the tooltip of the object under the mouse.</summary>
    public class ToolTipInfoEventArgs : EventArgs
    {
    }

    /// <summary>The kind of help a control supports.</summary>
    public enum HelpSupportType
    {
    }
}
