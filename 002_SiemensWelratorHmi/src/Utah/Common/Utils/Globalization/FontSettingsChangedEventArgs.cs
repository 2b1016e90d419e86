using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    using System;
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// This class contains the arguments that are passed when fonts have changed.
    /// Fonts can be changed by changing the language or by changing
    /// the corresponding font settings.
    /// </summary>
    public class FontSettingsChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Null means the language did not change.
        /// </summary>
        private CultureInfo m_ChangedLanguage;
        private bool m_IsCustomFontFamilyChanged;
        private bool m_IsDefaultFontChanged;
        private bool m_IsMenuFontChanged;
        private string m_OldCustomFontFamily;
        private string m_NewCustomFontFamily;
        /// <summary>
        /// Meaningful only when IsCustomFontFamilyChanged is true. Otherwise it keeps its default
        /// of 0, which is also a valid index.
        /// </summary>
        private int m_ChangedCustomFontFamilyIndex;
        /// <summary>
        /// The Font objects are stored as given: this class neither copies nor disposes them, so
        /// handlers must not assume they own them.
        /// </summary>
        private Font m_OldDefaultFont;
        private Font m_NewDefaultFont;
        /// <summary>
        /// Old and new menu fonts are set independently of IsMenuFontChanged. Check the flag rather
        /// than comparing the fonts for null.
        /// </summary>
        private Font m_OldMenuFont;
        private Font m_NewMenuFont;

        #endregion Fields

        #region Properties

        /// <summary>
        /// If new project language is set then the property contains the newly
        /// set information otherwise this property returns null.
        /// </summary>
        public CultureInfo ChangedLanguage
        {
            get
            {
                return this.m_ChangedLanguage;
            }

            set
            {
                this.m_ChangedLanguage = value;
            }
        }

        /// <summary>
        /// If true, a existing custom font family name has been changed.
        /// This can happen either if new custom font family names are defined
        /// or if custom font family settings have changed for current language.
        /// </summary>
        public bool IsCustomFontFamilyChanged
        {
            get
            {
                return this.m_IsCustomFontFamilyChanged;
            }

            set
            {
                this.m_IsCustomFontFamilyChanged = value;
            }
        }

        /// <summary>
        /// If true, the default font has been changed.
        /// </summary>
        public bool IsDefaultFontChanged
        {
            get
            {
                return this.m_IsDefaultFontChanged;
            }

            set
            {
                this.m_IsDefaultFontChanged = value;
            }
        }

        /// <summary>
        /// If true, the menu font has been changed.
        /// </summary>
        public bool IsMenuFontChanged
        {
            get
            {
                return this.m_IsMenuFontChanged;
            }

            set
            {
                this.m_IsMenuFontChanged = value;
            }
        }

        /// <summary>
        /// Contains the old custom font family name.
        /// </summary>
        public string OldCustomFontFamily
        {
            get
            {
                return this.m_OldCustomFontFamily;
            }

            set
            {
                this.m_OldCustomFontFamily = value;
            }
        }

        /// <summary>
        /// Contains the new custom font family name.
        /// </summary>
        public string NewCustomFontFamily
        {
            get
            {
                return this.m_NewCustomFontFamily;
            }

            set
            {
                this.m_NewCustomFontFamily = value;
            }
        }

        /// <summary>
        /// If the custom font family is changed this member returns the index of
        /// the changed custom font family settings.
        /// </summary>
        public int ChangedCustomFontFamilyIndex
        {
            get
            {
                return this.m_ChangedCustomFontFamilyIndex;
            }

            set
            {
                this.m_ChangedCustomFontFamilyIndex = value;
            }
        }

        /// <summary>
        /// Contains the old default font for the current project language.
        /// </summary>
        public Font OldDefaultFont
        {
            get
            {
                return this.m_OldDefaultFont;
            }

            set
            {
                this.m_OldDefaultFont = value;
            }
        }

        /// <summary>
        /// Contains the new default font for the current project language.
        /// </summary>
        public Font NewDefaultFont
        {
            get
            {
                return this.m_NewDefaultFont;
            }

            set
            {
                this.m_NewDefaultFont = value;
            }
        }

        /// <summary>
        /// Contains the old menu font for the current project language.
        /// </summary>
        public Font OldMenuFont
        {
            get
            {
                return this.m_OldMenuFont;
            }

            set
            {
                this.m_OldMenuFont = value;
            }
        }

        /// <summary>
        /// Contains the new menu font for the current project language.
        /// </summary>
        public Font NewMenuFont
        {
            get
            {
                return this.m_NewMenuFont;
            }

            set
            {
                this.m_NewMenuFont = value;
            }
        }

        #endregion Properties
    }
}
