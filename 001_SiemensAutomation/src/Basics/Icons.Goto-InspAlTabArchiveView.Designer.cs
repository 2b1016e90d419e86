namespace Siemens.Automation.Basics {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This slice holds the icons named between ICO_PE_FolderMastercopies and
    // ICO_PE_InspAlTbAlarmIgnore.
    public partial class Icons {
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Goto {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Goto", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_GridInfo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_GridInfo", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_GridStructureElement {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_GridStructureElement", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_GroupWindowSwitcher {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_GroupWindowSwitcher", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTb_Simulation {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTb_Simulation", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCloseProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCloseProject", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCompile {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCompile", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbConsistencyCheck {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbConsistencyCheck", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCopy {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCopy", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCopyBackupValue2StartValue {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCopyBackupValue2StartValue", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCopyInitValue2StartValue {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCopyInitValue2StartValue", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCopyMonitoredValue2StartValue {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCopyMonitoredValue2StartValue", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCopyStartValue2BackupValue {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCopyStartValue2BackupValue", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCut {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCut", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbCutDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbCutDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbEditorSplitHorizontal {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbEditorSplitHorizontal", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbEditorSplitVertical {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbEditorSplitVertical", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbExport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbExport", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbExportDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbExportDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbFindInEditor {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbFindInEditor", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbFindInEditorDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbFindInEditorDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbFindInProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbFindInProject", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbFindInProjectDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbFindInProjectDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbGoOffline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbGoOffline", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbGoOfflineDeactivated {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbGoOfflineDeactivated", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbGoOnline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbGoOnline", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbGoOnlineDeactivated {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbGoOnlineDeactivated", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbHelp {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbHelp", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbHelpDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbHelpDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbImport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbImport", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbImportDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbImportDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbLoadToPG {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbLoadToPG", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbLoadToPGDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbLoadToPGDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbLoadToTargetSystem {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbLoadToTargetSystem", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbLoadToTargetSystemDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbLoadToTargetSystemDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbMCSimMeasuringFunction {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbMCSimMeasuringFunction", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbMCSimRam2Rom {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbMCSimRam2Rom", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbMCSimResetSettings {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbMCSimResetSettings", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbMCSimTrace {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbMCSimTrace", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbNewProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbNewProject", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbOpenProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbOpenProject", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbOpenProjectDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbOpenProjectDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbPaste {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbPaste", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbPrint {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbPrint", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbRedo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbRedo", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbRedoDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbRedoDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbSave {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbSave", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbStart_A {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbStart_A", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbStop_A {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbStop_A", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbTrcAutomControlOpt {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbTrcAutomControlOpt", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbUndo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbUndo", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbUndoDark {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbUndoDark", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_gTbXref {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_gTbXref", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_Chapter {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_Chapter", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_ChapterOpen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_ChapterOpen", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_DocumentsFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_DocumentsFolder", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_Favorites {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_Favorites", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_FavoritesFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_FavoritesFolder", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_SetScope {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_SetScope", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Help_UnsetScope {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Help_UnsetScope", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HelpLink {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HelpLink", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HelpOverviewHide {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HelpOverviewHide", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HelpOverviewShow {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HelpOverviewShow", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HelpPrint {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HelpPrint", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HelpStartAutomationSwUpdater {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HelpStartAutomationSwUpdater", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_HMICompressedLogs {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_HMICompressedLogs", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_Industrial_Copilot {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Industrial_Copilot", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_InspAddOns {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAddOns", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_InspAlTabAlarmView {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTabAlarmView", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon ICO_PE_InspAlTabArchiveView {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTabArchiveView", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
