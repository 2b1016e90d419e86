using Siemens.Automation.FrameApplication.ObjectPicker;
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.ObjectPicker
{
    /// <summary>
    /// UI Type editor for DataLog object picker
    /// </summary>
    public class HmiDataLogObjectPickerUITypeEditor : ObjectPickerUITypeEditor
    {
        /// <summary>
        /// Checks if the value is a trefs.
        /// </summary>
        /// <param name="value">Value of the reference variable.</param>
        /// <returns>Host control</returns>
        protected override Control HostedControl(object value)
        {
            // Values that are not core objects also become null here and go to the base editor as
            // null.
            var selectedObject = value as ICoreObject;
            // Type references are passed as null, so the picker opens without a preselection.
            if (selectedObject != null && selectedObject.IsTRef)
                selectedObject = null; // do not set TorefHints

            return base.HostedControl(selectedObject);
        }
    }
}
