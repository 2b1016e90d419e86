/*
 * Holds one hotkey rule: three modifier flags for Alt, Ctrl and Shift, plus an array of key names
 * and an array of integer key codes. Each part can be read and replaced through a property or a
 * get/set method pair. Because this is a struct, every copy has its own flags but points at the
 * same two array instances.
 */
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Describes allowed Hotkey values (string, modifier, VK_...KeyCodes).
    /// </summary>
    public struct AllowedValues
    {
        #region constructor

        /// <summary>
        /// Constructor, needs string, modifier and some IDs of virtual keycodes.
        /// </summary>
        public AllowedValues(bool Alt,
                             bool Ctrl,
                             bool Shift,
                             string[] keynames,
                             int[] keycodes)
        {
            // The constructor only stores its arguments. It does not copy the arrays or check that
            // the names and codes have matching lengths, so the caller's arrays become the stored
            // ones.
            alt = Alt;
            ctrl = Ctrl;
            shift = Shift;
            hKeyNames = keynames;
            hKeyCodes = keycodes;
        }
        #endregion

        #region Properties
        public bool AllowCtrl
        {
            set
            {
                ctrl = value;
            }
            get
            {
                return ctrl;
            }
        }

        public bool AllowAlt
        {
            set
            {
                alt = value;
            }
            get
            {
                return alt;
            }
        }

        public bool AllowShift
        {
            set
            {
                shift = value;
            }
            get
            {
                return shift;
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so element changes show up in every copy of
        /// this struct; for default(AllowedValues) it returns null.
        /// </summary>
        public string[] GetHotkeyAllowedValues()
        {
            return hKeyNames;
        }

        public void SetHotkeyAllowedValues(string[] value)
        {
            hKeyNames = value;
        }

        public int[] GetHotkeyAllowedKeycodes()
        {
            return hKeyCodes;
        }

        public void SetHotkeyAllowedKeycodes(int[] value)
        {
            hKeyCodes = value;
        }
        #endregion

        #region fields
        private bool           alt;
        private bool           ctrl;
        private bool           shift;
        private string[]       hKeyNames;
        private int[]          hKeyCodes;
        #endregion
    }
}
