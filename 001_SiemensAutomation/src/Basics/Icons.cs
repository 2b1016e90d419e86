namespace Siemens.Automation.Basics {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Icons {
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectLanguage {
            // The getter keeps no field of its own. Every read of this property repeats the lookup
            // through ResourceManager with whatever resourceCulture holds at that moment.
            get {
                // The key text must equal the stored resource name character for character.
                // Renaming the property does not rename the entry, and only hand editing keeps the
                // two in step.
                object obj = ResourceManager.GetObject("ICO_PE_ProjectLanguage", resourceCulture);
                // A null from the lookup passes through this cast as null. A stored object of any
                // other type throws InvalidCastException here, on the first read rather than when
                // the class loads.
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectMUServer {
            get {
                // Same pattern as the getters around it: the string literal, not the property
                // name, decides which entry is fetched.
                object obj = ResourceManager.GetObject("ICO_PE_ProjectMUServer", resourceCulture);
                // The declared return type and this cast must agree with each other and with the
                // stored entry. Changing one alone either fails to compile or throws at run time.
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectMUSession {
            get {
                // ICO_PE_ProjectMUSession and ICO_PE_ProjectMUServer differ only in their last
                // word, so a copied getter must have its key changed along with its name.
                object obj = ResourceManager.GetObject("ICO_PE_ProjectMUSession", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectText {
            get {
                // ICO_PE_ProjectText, ICO_PE_ProjectTexts and ICO_PE_ProjectTextFolder are three
                // separate keys. The plural form is not an alias of the singular.
                object obj = ResourceManager.GetObject("ICO_PE_ProjectText", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectTextFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProjectTextFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectTexts {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProjectTexts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectVersionMngmtFolder {
            get {
                // The abbreviated spelling Mngmt is part of the key and must be kept as it stands,
                // or the lookup no longer finds the entry.
                object obj = ResourceManager.GetObject("ICO_PE_ProjectVersionMngmtFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProjectVersions {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProjectVersions", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProxySource {
            get {
                // The Source and Target getters come in matching pairs, each with a Folder
                // variant. Four keys are looked up independently, and none falls back to another.
                object obj = ResourceManager.GetObject("ICO_PE_ProxySource", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProxySourceFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProxySourceFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProxyTarget {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProxyTarget", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ProxyTargetFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ProxyTargetFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_PVC_StepDefault {
            get {
                // The underscore after PVC belongs to the key. The step keys use it, but
                // ICO_PE_PVCHierarchyLevel does not.
                object obj = ResourceManager.GetObject("ICO_PE_PVC_StepDefault", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_PVC_StepDone {
            get {
                // ICO_PE_PVC_StepDone is one of three step keys, with StepDefault and StepOpen.
                // Each is fetched on its own, with no shared state between them.
                object obj = ResourceManager.GetObject("ICO_PE_PVC_StepDone", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_PVC_StepOpen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_PVC_StepOpen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_PVCHierarchyLevel {
            get {
                // This key has no underscore between PVC and HierarchyLevel, unlike the step keys
                // above, so the two spellings cannot be unified without renaming the stored
                // entries.
                object obj = ResourceManager.GetObject("ICO_PE_PVCHierarchyLevel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonChecked {
            get {
                // The checked radiobutton keys come in five forms: plain, Disabled, Down, Hover
                // and Readonly. The unchecked keys mirror those five exactly.
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonChecked", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonCheckedDisabled {
            get {
                // Each state variant is a separate resource. Nothing here derives a disabled or
                // read-only look from the plain image.
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonCheckedDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonCheckedDown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonCheckedDown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonCheckedHover {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonCheckedHover", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonCheckedReadonly {
            get {
                // Readonly is written with a lower-case o in the radiobutton keys. ICO_PE_ReadOnly
                // further down uses a capital O, so the two spellings must not be mixed.
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonCheckedReadonly", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonUnchecked {
            get {
                // The unchecked set starts here and repeats the same five suffixes as the checked
                // set, with Unchecked in place of Checked.
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonUnchecked", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonUncheckedDisabled {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonUncheckedDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonUncheckedDown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonUncheckedDown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonUncheckedHover {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonUncheckedHover", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RadiobuttonUncheckedReadonly {
            get {
                // This is the last of the ten radiobutton getters. Adding a state to the checked
                // set without adding it to the unchecked set leaves one key with no counterpart.
                object obj = ResourceManager.GetObject("ICO_PE_RadiobuttonUncheckedReadonly", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ReadOnly {
            get {
                // This key spells ReadOnly with a capital O, unlike the Readonly suffix in the
                // radiobutton keys.
                object obj = ResourceManager.GetObject("ICO_PE_ReadOnly", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Recipe {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Recipe", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RecipeExport {
            get {
                // ICO_PE_RecipeExport and ICO_PE_RecipeImport are distinct keys next to
                // ICO_PE_Recipe and ICO_PE_RecipesFolder. Only the folder key uses the plural
                // Recipes.
                object obj = ResourceManager.GetObject("ICO_PE_RecipeExport", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RecipeImport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RecipeImport", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RecipesFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RecipesFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Record {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Record", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RecycleBin {
            get {
                // Same lookup-and-cast pattern. The cast is to Icon, so the stored entry for this
                // key must be an Icon.
                object obj = ResourceManager.GetObject("ICO_PE_RecycleBin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RedoAuto {
            get {
                // The three Redo keys differ only in their last word: Auto, Editor and Special.
                object obj = ResourceManager.GetObject("ICO_PE_RedoAuto", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RedoEditor {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RedoEditor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RedoSpecial {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RedoSpecial", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RemoteTSAdapterIE {
            get {
                // ICO_PE_RemoteTSAdapterIE and ICO_PE_RemoteTSAdapterMPI share everything up to
                // the final letters, so a copied getter needs its key edited.
                object obj = ResourceManager.GetObject("ICO_PE_RemoteTSAdapterIE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RemoteTSAdapterMPI {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RemoteTSAdapterMPI", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Report {
            get {
                // The report keys share the prefix ICO_PE_Report, but the folder key is the plural
                // ReportsFolder, while ReportPrintConfig and ReportPrintConfigItem stay singular.
                object obj = ResourceManager.GetObject("ICO_PE_Report", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ReportCreateSystemReports {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ReportCreateSystemReports", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ReportPrintConfig {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ReportPrintConfig", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ReportPrintConfigItem {
            get {
                // ICO_PE_ReportPrintConfigItem is its own entry. It is not built from
                // ICO_PE_ReportPrintConfig.
                object obj = ResourceManager.GetObject("ICO_PE_ReportPrintConfigItem", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ReportsFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ReportsFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Resources {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Resources", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RetainIndicator {
            get {
                // ICO_PE_RetainIndicator and ICO_PE_RetainSetting are separate keys with the same
                // Retain prefix.
                object obj = ResourceManager.GetObject("ICO_PE_RetainIndicator", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RetainSetting {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RetainSetting", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RSE {
            get {
                // The all-capital RSE part is kept exactly as written, because the lookup compares
                // this whole string against the stored name.
                object obj = ResourceManager.GetObject("ICO_PE_RSE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbAuthorization {
            get {
                // The RsecTb keys form two families, Group and User. Each family has a plain, an
                // Imported and an Offline variant, and each variant is fetched separately.
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbAuthorization", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbGroup {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbGroup", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbGroupImported {
            get {
                // The Imported and Offline variants are separate stored images. Nothing in this
                // getter overlays a marker on the plain group icon.
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbGroupImported", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbGroupOffline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbGroupOffline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbUser {
            get {
                // The User variants mirror the Group variants: plain, Imported and Offline.
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbUser", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbUserImported {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbUserImported", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RsecTbUserOffline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RsecTbUserOffline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Rtm16Bit {
            get {
                // ICO_PE_Rtm16Bit, ICO_PE_Rtm32Bit and ICO_PE_Rtm32BitOver are three distinct
                // keys. The Over key is not the 32Bit key with extra state.
                object obj = ResourceManager.GetObject("ICO_PE_Rtm16Bit", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Rtm32Bit {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Rtm32Bit", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Rtm32BitOver {
            get {
                // The suffix Over follows 32Bit directly with no separator, and the lookup needs
                // it spelled that way.
                object obj = ResourceManager.GetObject("ICO_PE_Rtm32BitOver", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RTStart {
            get {
                // ICO_PE_RTStart and ICO_PE_RTStop write RT in capitals, unlike the Rtm keys
                // above. Both spellings appear in stored names and must be kept.
                object obj = ResourceManager.GetObject("ICO_PE_RTStart", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RTStop {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RTStop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RuntimeSecurity {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RuntimeSecurity", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RuntimeUserAdmin {
            get {
                // ICO_PE_RuntimeUserAdmin and ICO_PE_RuntimeUserAdminFolder are two entries. The
                // folder form is not derived from the item form.
                object obj = ResourceManager.GetObject("ICO_PE_RuntimeUserAdmin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_RuntimeUserAdminFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_RuntimeUserAdminFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SafetyAdministration {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SafetyAdministration", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SafetyPasswort {
            get {
                // The key text must stay identical to the stored resource name, so its spelling
                // cannot be changed on one side only.
                object obj = ResourceManager.GetObject("ICO_PE_SafetyPasswort", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Scheduler {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Scheduler", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Screen {
            get {
                // The Screen keys come in item and folder pairs: Screen and ScreenFolder,
                // ScreenNavigation and ScreenNavigationFolder, ScreenTemplate and
                // ScreenTemplateFolder.
                object obj = ResourceManager.GetObject("ICO_PE_Screen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenGlobalElements {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenGlobalElements", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenItem {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenItem", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenManagementFolder {
            get {
                // ICO_PE_ScreenManagementFolder has no item key without Folder among these
                // getters.
                object obj = ResourceManager.GetObject("ICO_PE_ScreenManagementFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenNavigation {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenNavigation", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenNavigationFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenNavigationFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenPreview {
            get {
                // ICO_PE_ScreenPreview is looked up like every other entry here. It takes the same
                // resourceCulture as the rest.
                object obj = ResourceManager.GetObject("ICO_PE_ScreenPreview", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenTemplate {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenTemplate", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScreenTemplateFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScreenTemplateFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Scripting {
            get {
                // The Scripting keys begin here. Several of them carry a second form under the
                // same name with the digit 1 added, and that form is typed as Bitmap, not Icon.
                object obj = ResourceManager.GetObject("ICO_PE_Scripting", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingCHeader {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingCHeader", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingCHeaderFolder {
            get {
                // ICO_PE_ScriptingCHeader and ICO_PE_ScriptingCHeaderFolder pair up in the same
                // way as the CScript and Functionlist keys further down.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingCHeaderFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingCompile {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingCompile", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingConvertCScript {
            get {
                // The three Convert keys differ only in their last part: CScript, Functionlist and
                // VBScript.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingConvertCScript", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingConvertFunctionlist {
            get {
                // Functionlist is written with a lower-case l here, but
                // ICO_PE_ScriptingTbConvertFunctionList uses a capital L. These are different keys
                // and must not be normalised.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingConvertFunctionlist", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingConvertVBScript {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingConvertVBScript", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingCScript {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingCScript", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingCScriptFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingCScriptFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingDatatype {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingDatatype", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingFunctionlist {
            get {
                // ICO_PE_ScriptingFunctionlist and ICO_PE_ScriptingFunctionlistFolder also use the
                // lower-case l, matching the Convert key above.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingFunctionlist", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingFunctionlistFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingFunctionlistFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingKeyword {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingKeyword", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPbConvertToFunctionList {
            get {
                // This is the first getter in this part that returns Bitmap. It still carries the
                // ICO_PE_ prefix, so the return type cannot be read from the prefix.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPbConvertToFunctionList", resourceCulture);
                // The cast is to Bitmap. If an Icon were stored under this key, this line would
                // throw InvalidCastException.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpConstant {
            get {
                // ICO_PE_ScriptingPpConstant is the Icon form. The Bitmap form lives under the
                // same name with 1 appended.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpConstant", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpConstant1 {
            get {
                // The suffix 1 keeps this Bitmap key apart from the Icon key
                // ICO_PE_ScriptingPpConstant. Both formats can therefore exist side by side, and a
                // caller picks one through the property it reads.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpConstant1", resourceCulture);
                // Swapping this cast to Icon would not reach the Icon entry. The key would still
                // select the Bitmap, and the cast would throw.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpInterface {
            get {
                // The Pp keys follow one rule: an Icon under the plain name and a Bitmap under the
                // name plus 1. This holds for Interface, LocalTag, Method, Property,
                // SystemFunction, UserScript, VbsConstant and VbsFunction.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpInterface", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpInterface1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpInterface1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpLocalTag {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpLocalTag", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpLocalTag1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpLocalTag1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpMethod {
            get {
                // The Icon and Bitmap forms of ScriptingPpMethod are separate entries. Changing
                // the image under one key does not change the other.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpMethod", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpMethod1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpMethod1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpProperty {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpProperty", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpProperty1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpProperty1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpSystemFunction {
            get {
                // SystemFunction follows the same Icon-plus-Bitmap pairing as the other Pp keys.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpSystemFunction", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpSystemFunction1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpSystemFunction1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpUserScript {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpUserScript", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpUserScript1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpUserScript1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpVbsConstant {
            get {
                // Vbs is written with lower-case bs in the Pp keys, but with capital VBS in the
                // TbList keys further down. The two spellings belong to different entries.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpVbsConstant", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpVbsConstant1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpVbsConstant1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpVbsFunction {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpVbsFunction", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingPpVbsFunction1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpVbsFunction1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingPpVbsObjects {
            get {
                // ICO_PE_ScriptingPpVbsObjects has only an Icon form among these getters. Unlike
                // its Pp neighbours, it has no 1-suffixed Bitmap key.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingPpVbsObjects", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingStructure {
            get {
                // ICO_PE_ScriptingStructure is an Icon with no Bitmap counterpart in this part.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingStructure", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbBookmarkDelete {
            get {
                // The four bookmark keys are Delete, GotoNext, GotoPrevious and New.
                // ICO_PE_ScriptingTbClearBookmarks is a fifth key and uses a different word order.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbBookmarkDelete", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbBookmarkGotoNext {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbBookmarkGotoNext", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbBookmarkGotoPrevious {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbBookmarkGotoPrevious", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbBookmarkNew {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbBookmarkNew", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbCheckSyntax {
            get {
                // The Tb keys are fetched one by one. Adding a button image means adding both a
                // stored entry and a getter whose key matches it exactly.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbCheckSyntax", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbClearBookmarks {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbClearBookmarks", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbComment {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbComment", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbConvertFunctionList {
            get {
                // ICO_PE_ScriptingTbConvertFunctionList, ICO_PE_ScriptingPbConvertToFunctionList
                // and ICO_PE_ScriptingConvertFunctionlist are three different keys. They differ in
                // Tb versus Pb, the word To, and the case of l.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbConvertFunctionList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbConvertFunctionList1 {
            get {
                // This is the Bitmap form of the Tb convert key, split from the Icon form by the 1
                // suffix, like the Pp pairs.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbConvertFunctionList1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbFold {
            get {
                // ICO_PE_ScriptingTbFold and ICO_PE_ScriptingTbFoldingOnOff are separate keys. One
                // is not the toggled state of the other.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbFold", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbFoldingOnOff {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbFoldingOnOff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbIndent {
            get {
                // Only a Bitmap exists under this name, with no 1 suffix. By contrast,
                // ICO_PE_ScriptingTbOutdent has an Icon under the plain name and a Bitmap under
                // the name plus 1.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbIndent", resourceCulture);
                // The cast is to Bitmap even though the name carries no 1. Callers cannot rely on
                // the suffix alone to tell which type a getter returns.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbLevelOpenFirst {
            get {
                // ICO_PE_ScriptingTbLevelOpenFirst is fetched on its own. There is no matching
                // close-level key among these getters.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbLevelOpenFirst", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbLineGoto {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbLineGoto", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbLineShowHide {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbLineShowHide", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListMembers {
            get {
                // ICO_PE_ScriptingTbListMembers has only an Icon form. The other TbList keys that
                // follow have both an Icon and a 1-suffixed Bitmap.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListMembers", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListObjects {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListObjects", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbListObjects1 {
            get {
                // The Bitmap form of TbListObjects sits under the 1 suffix, leaving the plain name
                // for the Icon.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListObjects1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListScripts {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListScripts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbListScripts1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListScripts1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListSystemFunctions {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListSystemFunctions", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbListSystemFunctions1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListSystemFunctions1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListVBSConstants {
            get {
                // VBS is in capitals in the TbList keys. These keys do not match the Vbs spelling
                // used by the Pp keys.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListVBSConstants", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbListVBSConstants1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListVBSConstants1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbListVBSFunctions {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListVBSFunctions", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbListVBSFunctions1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbListVBSFunctions1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ScriptingTbOutdent {
            get {
                // The Icon form of TbOutdent. Its Bitmap form follows under the name with 1
                // appended.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbOutdent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_ScriptingTbOutdent1 {
            get {
                // This is the last getter in this part. It returns the Bitmap counterpart of
                // ICO_PE_ScriptingTbOutdent, while ICO_PE_ScriptingTbIndent has only a Bitmap
                // under its plain name.
                object obj = ResourceManager.GetObject("ICO_PE_ScriptingTbOutdent1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
