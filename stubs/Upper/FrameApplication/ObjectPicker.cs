// Stand-in for the object picker of the frame application (Siemens.Automation.FrameApplication.ObjectPicker):
// the context a picker opens with, the state it leaves (size and tree width) and its layout.
using System.Drawing;

namespace Siemens.Automation.FrameApplication.ObjectPicker
{
    /// <summary>The size the picker had when it was closed.</summary>
    public class ObjectPickerState
    {
        public Size ContainerSize { get; set; }
        public int TreeWidth { get; set; }
    }

    public interface IObjectPickerContext
    {
        ObjectPickerState ObjectPickerState { get; }
    }

    /// <summary>The layout (column widths, sort order ...) a picker keeps between openings.</summary>
    public interface ILayoutInfo
    {
        object LayoutState { get; set; }
    }
}
