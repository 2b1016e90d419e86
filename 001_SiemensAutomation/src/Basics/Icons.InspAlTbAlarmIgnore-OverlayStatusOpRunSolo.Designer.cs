namespace Siemens.Automation.Basics {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Icons {

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbAlarmIgnore {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbAlarmIgnore", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbAlarmQuitAll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbAlarmQuitAll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbAlarmQuitSingle {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbAlarmQuitSingle", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbArchiveEmpty {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbArchiveEmpty", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbArchiveExport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbArchiveExport", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbAutoscroll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbAutoscroll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspAlTbMultiline {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspAlTbMultiline", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspDiagnostic {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspDiagnostic", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspInfo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspInfo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_InspProperty {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_InspProperty", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Instance_in_Multi_instanceDB {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Instance_in_Multi_instanceDB", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_IntelliSense {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_IntelliSense", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_IntelliSenseDisabled {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_IntelliSenseDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LanguageSupport {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LanguageSupport", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LanguageSupportFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LanguageSupportFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LEDBlue {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LEDBlue", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LEDGreen {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LEDGreen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LEDGrey {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LEDGrey", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LEDRed {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LEDRed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LEDYellow {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LEDYellow", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Legend {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Legend", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibCleanup {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibCleanup", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibDiscardChanges {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibDiscardChanges", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibHardware {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibHardware", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibHarmonizeProject {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibHarmonizeProject", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryManagement {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryManagement", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryMUSession {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryMUSession", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryServer {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryServer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryState_Consistent {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryState_Consistent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryState_Inconsistent {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryState_Inconsistent", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryState_Inconsistent_Donot_Use_Type {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryState_Inconsistent_Donot_Use_Type", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryState_Inconsistent_Donot_Use_Type_ProjectRef {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryState_Inconsistent_Donot_Use_Type_ProjectRef", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryState_Inconsistent_ObsoleteType {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryState_Inconsistent_ObsoleteType", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibraryUsage {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibraryUsage", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibReleaseVersion {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibReleaseVersion", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibTerminateConnection {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibTerminateConnection", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LibTypeVersionReleased {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LibTypeVersionReleased", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LineChangedInUse {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LineChangedInUse", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LineLocked {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LineLocked", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LineLockedAll {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LineLockedAll", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LineNoAktionPossible {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LineNoAktionPossible", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ListTextGraphicFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ListTextGraphicFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LocalExclusiveSession {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LocalExclusiveSession", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LocalSession {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LocalSession", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LocalUnsortedFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LocalUnsortedFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Lock {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Lock", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Logs {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Logs", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LogsFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LogsFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_LostAndFound {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_LostAndFound", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Maintenance {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Maintenance", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Mastersystem {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Mastersystem", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MastersystemFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MastersystemFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimCommissioning {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimCommissioning", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimConfigTO {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimConfigTO", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimParametrization {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimParametrization", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimTOCamType {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimTOCamType", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimTODriveAxis {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimTODriveAxis", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimTOMeasuringInputType {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimTOMeasuringInputType", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimTOOutputCamType {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimTOOutputCamType", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MCSimTOPosAxis {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MCSimTOPosAxis", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MenusAndToolbars {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MenusAndToolbars", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MtbTbConfiguration {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MtbTbConfiguration", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MtbTbMenu {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MtbTbMenu", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MtbTbMenuEntry {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MtbTbMenuEntry", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MtbTbToolBar {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MtbTbToolBar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MtbTbToolBarEntry {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MtbTbToolBarEntry", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_MUServer {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_MUServer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetInterface {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetInterface", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetnoteAutomMPIPB {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetnoteAutomMPIPB", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetnoteIE {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetnoteIE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetnoteMPI {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetnoteMPI", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetnotePB {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetnotePB", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetworksAllFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetworksAllFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetworksIEFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetworksIEFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetworksMPIFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetworksMPIFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NetworksPBFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NetworksPBFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_NoHardware {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_NoHardware", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Object {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Object", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ObjectList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ObjectList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ObjectListDisabled {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ObjectListDisabled", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_ObjectPicker {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_ObjectPicker", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OnlineAccess {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OnlineAccess", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OnlineAccessFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OnlineAccessFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OnlineActivityIndicator {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OnlineActivityIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OnlineBackup {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OnlineBackup", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OnlineBackupFolder {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OnlineBackupFolder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OPCServer {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OPCServer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Overlay_BlockFailsafe {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Overlay_BlockFailsafe", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Overlay_BlockReadonly {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Overlay_BlockReadonly", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_Overlay_MUSession {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_Overlay_MUSession", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayAbort {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayAbort", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayCompareOffOff {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOffOff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_OverlayCompareOnOnly1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnOnly11 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayCompareOnOnly12 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly12", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnOnly13 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly13", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_OverlayCompareOnOnly2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnOnly21 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayCompareOnOnly22 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly22", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnOnly23 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnOnly23", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_OverlayCompareOnUnEqual {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnUnEqual", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnUnEqual1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnUnEqual1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayCompareOnUnEqual2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnUnEqual2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareOnUnEqual3 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareOnUnEqual3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_OverlayCompareUnknown {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareUnknown", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareUnknown1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareUnknown1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayCompareUnknown2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareUnknown2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayCompareUnknown3 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayCompareUnknown3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayDefault {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayDefault", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayError {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayError", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayInWork {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayInWork", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayKHS {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayKHS", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLibElement {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLibElement", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLibElementInUse {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLibElementInUse", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLibrary_AggregatedStates {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLibrary_AggregatedStates", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLibVersionUsed {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLibVersionUsed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLicenseMissing {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLicenseMissing", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayLink {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayLink", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayMissingMDD {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayMissingMDD", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayMissingPackage {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayMissingPackage", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayModuleNotPlugged {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayModuleNotPlugged", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayNotExisting {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayNotExisting", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayObjectNotUsed {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayObjectNotUsed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayParamDiff {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayParamDiff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayProgramBlockMissed {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayProgramBlockMissed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayReadOnly {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayReadOnly", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayReady {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayReady", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayRefresh {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayRefresh", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStart {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStart", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ICO_PE_OverlayStatusOnConflictsBelow {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOnConflictsBelow", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayStatusOnConflictsBelow1 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOnConflictsBelow1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOnConflictsBelow2 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOnConflictsBelow2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ICO_PE_OverlayStatusOnConflictsBelow3 {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOnConflictsBelow3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpDefect {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpDefect", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpForced {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpForced", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpHalt {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpHalt", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpNotSupported {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpNotSupported", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpRun {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpRun", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpRunRedundant {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpRunRedundant", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon ICO_PE_OverlayStatusOpRunSolo {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_OverlayStatusOpRunSolo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
