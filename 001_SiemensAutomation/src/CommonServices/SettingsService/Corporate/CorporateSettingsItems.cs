namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    /// <summary>
    /// Holds the values read from the corporate settings file.
    /// </summary>
    internal sealed class CorporateSettingsItems
    {
        /// <summary>
        /// Each Is...Set flag means only "not null". Null means the element was absent from the
        /// file, while an empty string still counts as set and overwrites the target setting.
        /// </summary>
        internal bool IsUiLangaugeSet
        {
            get { return null != this.UiLanguage; }
        }

        /// <summary>
        /// Gets or sets UiLanguage
        /// </summary>
        internal string UiLanguage { get; set; }

        /// <summary>
        /// Gets a value indicating whether IsCorporateLibrarySet
        /// </summary>
        internal bool IsCorporateLibrarySet
        {
            // An empty CorporateLibraryPaths element yields a zero-length array. That counts as
            // set, so the library path list is replaced by an empty one.
            get { return null != this.CorporateLibraryPaths; }
        }

        /// <summary>
        /// Gets or sets CorporateLibraryPaths
        /// </summary>
        internal string[] CorporateLibraryPaths { get; set; }

        /// <summary>
        /// Gets or sets PredefinedCentralSettingsPaths
        /// </summary>
        internal string[] PredefinedCentralSettingsPaths { get; set; }

        /// <summary>
        /// Gets a value indicating IsPredefinedCentralSettingsPathsSet
        /// </summary>
        internal bool IsPredefinedCentralSettingsPathsSet
        {
            // CanUpdatePredefinedCentralSettingsPath keeps its default of false unless paths were
            // parsed. The controller writes it only when this flag is true, so the default is
            // never applied.
            get { return null != this.PredefinedCentralSettingsPaths; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether predefined central settings path can be changed from UI or not.
        /// </summary> 
        internal bool CanUpdatePredefinedCentralSettingsPath { get; set; }

        /// <summary>
        /// Gets or sets CompanyTrustedAddInsPath
        /// </summary>
        internal string CompanyTrustedAddInsPath { get; set; } = string.Empty;

        /// <summary>
        /// Gets a value indicating whether IsDisplayLogInformationSet
        /// </summary>
        internal bool IsDisplayLogInformationSet
        {
            // Boolean-like settings are kept as raw text and converted by the controller with
            // Boolean.Parse.
            get { return null != this.DisplayLogInformation; }
        }

        /// <summary>
        /// Gets a value indicating whether IsLookUpCentralStorageSet
        /// </summary>
        internal bool IsLookUpCentralStorageSet
        {
            get { return null != this.LookUpCentralStorage; }
        }

        /// <summary>
        /// Gets whether IsCentralStorageSet
        /// </summary>
        internal bool IsCentralStorageSet
        {
            get { return null != this.CentralStorageLocation; }
        }

        /// <summary>
        /// Gets or sets DisplayLogInformation Settings
        /// </summary>
        internal string DisplayLogInformation { get; set; }

        /// <summary>
        /// Gets or sets LookUpCentralStorageSettings
        /// </summary>
        internal string LookUpCentralStorage { get; set; }

        /// <summary>
        /// Gets or sets CentralStorageLocationSettings
        /// </summary>
        internal string CentralStorageLocation { get; set; }

        /// <summary>
        /// Gets or sets EnablePasswordPreference
        /// </summary>
        internal string EnablePasswordPreference { get; set; }

        /// <summary>
        /// Gets or sets DefaultPasswordPreference
        /// </summary>
        internal string DefaultPasswordPreference { get; set; }

        /// <summary>
        /// Gets a value indicating whether IsDefaultPasswordPreferenceSet
        /// </summary>
        internal bool IsDefaultPasswordPreferenceSet
        {
            get { return null != this.DefaultPasswordPreference; }
        }

        /// <summary>
        /// Gets a value indicating whether IsEnablePasswordPreferenceSet
        /// </summary>
        internal bool IsEnablePasswordPreferenceSet
        {
            get { return null != this.EnablePasswordPreference; }
        }
    }
}
