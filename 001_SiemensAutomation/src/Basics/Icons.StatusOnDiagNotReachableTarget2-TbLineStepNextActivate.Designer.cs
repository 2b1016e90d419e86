namespace Siemens.Automation.Basics {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Icons {
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagNotReachableTarget2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagNotReachableTarget2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_StatusOnDiagNotSupported {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagNotSupported", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagNotSupported1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagNotSupported1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusOnDiagNotSupported2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagNotSupported2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagNotSupported3 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagNotSupported3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_StatusOnDiagProtectedTarget {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagProtectedTarget", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusOnDiagProtectedTarget1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagProtectedTarget1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagProtectedTarget2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagProtectedTarget2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_StatusOnDiagUnknown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagUnknown", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagUnknown1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagUnknown1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusOnDiagUnknown2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagUnknown2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_StatusOnDiagUnknown3 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusOnDiagUnknown3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusReleased_DefaultTag {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusReleased_DefaultTag", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusReleased_General {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusReleased_General", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusServerConnected {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusServerConnected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusServerDisconnected {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusServerDisconnected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusServerLocked {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusServerLocked", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusServerOffline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusServerOffline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusSplitDevice {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusSplitDevice", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StatusUnsupported {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StatusUnsupported", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Stop {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Stop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Styles {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Styles", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_StylesFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_StylesFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SubDevice {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SubDevice", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SubDevice_Failsafe {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SubDevice_Failsafe", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SubDeviceIn {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SubDeviceIn", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SubDeviceOut {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SubDeviceOut", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SymbolCircle {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SymbolCircle", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SymbolSquare {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SymbolSquare", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SymbolTriangle {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SymbolTriangle", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SysDiagSettings {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SysDiagSettings", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemBlocksFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemBlocksFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemData {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemData", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemEvent {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemEvent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemMemory {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemMemory", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemTextList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemTextList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SystemTextListRange {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SystemTextListRange", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_SysTraySoftwareUpdater {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_SysTraySoftwareUpdater", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabCardNewInfo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabCardNewInfo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabCompareEditorOffline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabCompareEditorOffline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabCompareEditorOnline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabCompareEditorOnline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabGraphicList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabGraphicList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabHistoricalData {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabHistoricalData", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabLibrary {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabLibrary", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabRoles {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabRoles", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabTasks {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabTasks", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabTextList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabTextList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabViewCallStructure {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabViewCallStructure", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TabViewSysConst {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TabViewSysConst", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tag {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tag", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tag_Failsafe {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tag_Failsafe", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TagList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TagList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TagListAllTags {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TagListAllTags", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TagListDefault {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TagListDefault", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TagListFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TagListFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TaskCardMode {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TaskCardMode", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_ChangePassword {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_ChangePassword", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_CheckAll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_CheckAll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_FilterMarkConflicts {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_FilterMarkConflicts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_LoggedInUser {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_LoggedInUser", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_ResetSettings {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_ResetSettings", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_UMAC_CheckSyncStatus {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_UMAC_CheckSyncStatus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_UMAC_Group_Add {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_UMAC_Group_Add", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_UMAC_Sync {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_UMAC_Sync", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_UMAC_User_Add {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_UMAC_User_Add", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Tb_UncheckAll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Tb_UncheckAll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbAddGraphic {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbAddGraphic", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbAlarmsExport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbAlarmsExport", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbAlphaDown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbAlphaDown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbAlphaUp {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbAlphaUp", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbAlwaysOnTop {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbAlwaysOnTop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbApplyChanges {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbApplyChanges", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbArchivDelete {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbArchivDelete", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbArchivGenerate {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbArchivGenerate", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbArchivRestore {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbArchivRestore", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbBack {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbBack", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCalcDivide {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCalcDivide", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCalcMinus {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCalcMinus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCalcMultiply {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCalcMultiply", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCalcPlus {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCalcPlus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCategoryDown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCategoryDown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCategoryUp {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCategoryUp", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCheckin {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCheckin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCheckout {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCheckout", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCollapseFirstLevel {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCollapseFirstLevel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCollapseLevels {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCollapseLevels", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCollapseSelected {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCollapseSelected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCompactmode {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCompactmode", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCompare {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCompare", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCompareMerge {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCompareMerge", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCompareOffOff {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCompareOffOff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCompareOnOff {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCompareOnOff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCreateGroupFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCreateGroupFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbCreateNewFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbCreateNewFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbDateTimeField {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbDateTimeField", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbDelete {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbDelete", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbDocumentationReportCreate {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbDocumentationReportCreate", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbDocumentationReportOpen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbDocumentationReportOpen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbEditServerProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbEditServerProject", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExpandAll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExpandAll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExpandImages {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExpandImages", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExpandLevels {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExpandLevels", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExpandSelected {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExpandSelected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExplorer {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExplorer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExplorerClose {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExplorerClose", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExplorerOpen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExplorerOpen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExportList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExportList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExportParameterlist {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExportParameterlist", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExportPreview {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExportPreview", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbExportProxy {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExportProxy", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbFailsafeFilter {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbFailsafeFilter", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbFilter {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbFilter", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbFlatView {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbFlatView", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbForward {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbForward", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridIndent {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridIndent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridMoveLineDown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineDown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridMoveLineDownDisabled {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineDownDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_TbGridMoveLineDownDisabled1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineDownDisabled1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridMoveLineUp {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineUp", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridMoveLineUpDisabled {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineUpDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_TbGridMoveLineUpDisabled1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridMoveLineUpDisabled1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridOutdent {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridOutdent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridShow {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridShow", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbGridSnapTo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbGridSnapTo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbHome {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbHome", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbImportList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbImportList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbImportLocal {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbImportLocal", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbImportNetwork {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbImportNetwork", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbImportParameterlist {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbImportParameterlist", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbIndentDecrease {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbIndentDecrease", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbIndentIncrease {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbIndentIncrease", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbInitializeProxy {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbInitializeProxy", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbKeyboardWin {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbKeyboardWin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLanguageFonts {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLanguageFonts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLayoutHeight {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLayoutHeight", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_TbLayoutHeight1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLayoutHeight1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLayoutWidth {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLayoutWidth", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_TbLayoutWidth1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLayoutWidth1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLibraryClose {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLibraryClose", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLibraryOpen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLibraryOpen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLineStepInto {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLineStepInto", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLineStepNext {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLineStepNext", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_TbLineStepNextActivate {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbLineStepNextActivate", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
