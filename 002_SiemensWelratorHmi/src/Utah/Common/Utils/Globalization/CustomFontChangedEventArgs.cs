using System;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// EventArgs for custom font changed event
    /// </summary>
    public class CustomFontChangedEventArgs : EventArgs
    {
        #region Members

        private string oldCustomFontFamily;
        /// <summary>
        /// font name that was used before the change 
        /// </summary>
        public string OldCustomFontFamily {
            get
            {
                return this.oldCustomFontFamily;
            }
            set
            {
                this.oldCustomFontFamily = value;
            }
        } 

        private string newCustomFontFamily;
        /// <summary>
        /// font name that was used after the change 
        /// </summary>
        public string NewCustomFontFamily
        {
            get
            {
                return this.newCustomFontFamily;
            }
            set
            {
                this.newCustomFontFamily = value;
            }
        }

        /// <summary>
        /// The valid range of this index depends on the code that raises the event.
        /// </summary>
        private int changedCustomFontIndex;
        /// <summary>
        /// index of the font that was changed 
        /// </summary>
        public int ChangedCustomFontIndex
        {
            get
            {
                return this.changedCustomFontIndex;
            }
            set
            {
                this.changedCustomFontIndex = value;
            }
        }

        /// <summary>
        /// This may be null if the raiser does not set it, since there is no default.
        /// </summary>
        private CultureInfo changedCustomFontCulture;
        /// <summary>
        /// Culture of the font that was changed 
        /// </summary>
        public CultureInfo ChangedCustomFontCulture
        {
            get
            {
                return this.changedCustomFontCulture;
            }
            set
            {
                this.changedCustomFontCulture = value;
            }
        }
        #endregion
    }
}
