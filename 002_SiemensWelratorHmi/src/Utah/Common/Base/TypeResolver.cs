using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.Basics.FileService;
using Siemens.Welrator.Hmi.Global.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Every .Net type of the hmi, add hmi namespace to the type.
	/// If the namespace already exists, use this as the new namespace.
	/// Until a compiler deliver the complete information, the HMI must collect this info via its own mechanism.
	/// </summary>
	public class TypeResolver
	{
		#region Known Types

		private static Type fHmiTextualReference;

		private static Type fFunctionList;
		private static Type fSystemFunction;
		private static Type fVBScript;
		private static Type fCScript;
		private static Type fCHeader;

		private static Type fScreenItem;
		private static Type fGraphXGroup;
		private static Type fButton;
		private static Type fSoftkey;
		private static Type fIOField;
		private static Type fGraphicView;
		private static Type fScreenWindow;
		private static Type fActiveXContainer;
		private static Type fPolyline;
		private static Type fPolygon;
		private static Type fTubePolyline;

		private static Type fDynamicSnapIn;

		private static Type fScreen;
		private static Type fReportRuntime;
		private static Type fReportSection;
		private static Type fPrintConfiguration;
		private static Type fScreenView;
		private static Type fScreenViewBase;

		private static Type fOverView;
		private static Type fPopupScreen;
		private static Type fSlideinScreen;
		private static Type fTemplate;
		private static Type fHmiScreen;
		private static Type fHmiScreenUdtVersionInstance;

		private static Type fMenusAndToolbars;
		private static Type fMTBMenu;
		private static Type fMTBMenuItem;
		private static Type fMTBToolbar;
		private static Type fMTBToolbarItem;

		private static Type fEs2rtManager;
		private static Type fEs2rtService;

		private static Type fProject;
		private static Type fTag;
		private static Type fDevice;
		private static Type fRecipe;
		private static Type fRecipeEntry;
		private static Type fRecipeData;

		private static Type fCurve;
		private static Type fTrendViewCurve;

		// E7_project s_ControlCollection
		private static Type fControlToolbarButton;
		private static Type fControlStatusbarElement;
		private static Type fControlBlock;
		private static Type fControlAlarmBlock;
		private static Type fControlOperatorAlarm;
		private static Type fControlProcessValue;
		private static Type fControlTrendRulerBlock;
		private static Type fControlUserArchiveBlock;
		private static Type fControlFilter;
		private static Type fControlFilterExpression;

		private static Type fTrendWindow;
		private static Type fTimeAxis;
		private static Type fValueAxis;
		private static Type fValueAxisSegment;
		private static Type fTimeColumn;
		private static Type fValueColumn;

		private static Type fOnlineTrend;
		private static Type fFunctionTrend;

		private static Type fAnalogAlarm;
		private static Type fAnalogAlarmLimit;
		private static Type fDiscreteAlarm;
		private static Type fUserEvent;
		private static Type fControllerAlarm;
		private static Type fSystemEvent;
		private static Type fAlarmClass;
		private static Type fAlarmGroup;
		private static Type fAlarmSettings;
		private static Type fAlarmTextBlock;

		private static Type fConnection;
		private static Type fASAddress;

		private static Type fCrossRefObject;

		private static Type fVersionStoreObject;
		private static Type fVersionStoreManager;
		private static Type fLogFileItemObject;

		private static Type fTextLanguage;
		private static Type fTextLanguageSettings;
		private static Type fTextHmiUiLanguage;
		private static Type fTextHmiUiLanguageSettings;
		private static Type fTextFont;

		private static Type fTextObject;
		private static Type fTextList;
		private static Type fTextListEntry;
		private static Type fGraphicList;
		private static Type fGraphicListEntry;
		private static Type fImageList;
		private static Type fTextImageRange;

		private static Type fStructureType;
		private static Type fStructureTypeMember;

		private static Type fHmiTagTable;
		private static Type fHmiTagSettings;
		private static Type fHmiMobileSettings;
		private static Type fHmiRuntimeSettings;
		private static Type fHmiUdtVersion;
		private static Type fHmiStructureItem;
		private static Type s_PlcStructureItem;

		private static Type s_ILScriptSimple;
		private static Type s_ILScriptLocal;
		private static Type s_ILScriptModule;
		private static Type s_ILScriptGlobalModule;
		private static Type s_ILScriptGlobalSectionSimple;
		private static Type s_ILScriptGlobalSection;
		private static Type s_ILScriptGlobal;
		private static Type s_ILScriptModuleContainer;

		private static Type s_ILFunctionList;
		private static Type s_ILFunctionListLocal;
		private static Type s_ILFunctionListModule;
		private static Type s_ILSystemFunction;

		private static Type s_PlcStructureRoot;

		private static Type s_ILFaceplateType;

		private static Type s_ILScreen;
		private static Type s_ILScreenItem;

		private static Type s_ILLoggingTag;

		private static Type fMultiplexEntry;

		private static Type fScreenModuleVersion;
		private static Type fScreenModuleTag;
		private static Type fScreenModuleEditor;
		private static Type fScreenModuleView;
		private static Type fHmiScreenModuleView;

		private static Type fPropertyInterfaceType;
		private static Type fPropertyInterfacePropertyType;
		private static Type fPropertyInterfaceStructureMemberType;
		private static Type fPropertyInterfaceCategoryType;
		private static Type fPropertyInterfaceConnectionType;

		private static Type fRTGroup;
		private static Type fRTAuthorization;
		private static Type fRTUser;
		private static Type fObjectRTSecurity;
		private static Type fRTAdminSettings;
		private static Type fRTHmiRTDeviceTagAssignment;

		private static Type fJob;

		private static Type fTask;

		private static Type fCycle;

		private static Type fImage;
		private static Type fInternalImage;

		private static Type fSettingsEditor;
		private static Type fFontItem;

		private static Type fDataLog;
		private static Type fAlarmLog;
		private static Type fLoggingSetting;
		private static Type fAuditTrailLog;
		private static Type fDataLoggingTag;
		private static Type fCompressedDataLog;
		private static Type fCompressedDataLoggingTag;

		private static Type fUserDictionary;
		private static Type fSystemDictionary;
		private static Type fAreaPointer;

		private static Type fHmiReadBasicObject;
		private static Type fDefaultCommandTarget;
		private static Type fTextFontList;
		private static Type fOnlineLanguage;
		private static Type fDeviceLanguageFontSetting;

		private static Type fHmiLanguageAndFontSettings;
		private static Type fHmiGraphXSettings;
		private static Type fHmiStyleAndThemeSettings;

		// 630
		private static Type fS7HmiPlant;
		private static Type fS7HmiProject;
		private static Type fS7HmiStation;
		private static Type fS7HmiNode;
		private static Type fS7HmiPartner;
		private static Type fS7HmiDevice;
		private static Type fS7HmiConnection;
		private static Type fS7HmiSubnet;
		private static Type fS7HmiAlarmSMsg;
		private static Type fS7HmiProxy;
		private static Type fS7HmiTL;

		private static Type migration;

		private static Type fEventScript;

		private static Type fHmiTheme;
		private static Type fHmiStyle;
		private static Type fHmiStyleVersion;
		private static Type fHmiStyleSheet;
		private static Type fHmiStyleSheetVersion;
		private static Type fHmiStyleItem;

		private static Type fHmiUnknown;

		private static Type fUserArchiveControl;
		private static Type fAlarmWindow;
		private static Type fAlarmIndicator;
		private static Type fSysDiagWindow;

		// 660
		private static Type fHmiZone;
		private static Type fHmiEffectiveRange;
		private static Type fHmiIWLANConnector;
		private static Type fHmiBoxBasedZone;
        
		#endregion

		#region types

		public const string HmiUnknownFullTypeName = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiUnknown";
		public const string HmiTextualReferenceFullTypeName = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiTextualReference";
		public const string UserArchiveControlFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.UserArchiveControl";
		public const string HmiAlarmWindowTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmWindow";
		public const string HmiAlarmIndicatorTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmIndicator";
		public const string SysDiagWindowFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.SysDiagWindow";

		public const string HmiThemeFullTypeName = "Siemens.Simatic.Hmi.Utah.Theming.HmiTheme";
		public const string HmiStyleFullTypeName = "Siemens.Simatic.Hmi.Utah.Styles.HmiStyle";
		public const string HmiStyleVersionFullTypeName = "Siemens.Simatic.Hmi.Utah.Styles.HmiStyleVersion";
		public const string HmiStyleSheetFullTypeName = "Siemens.Simatic.Hmi.Utah.Styles.HmiStyleSheetBase";
		public const string HmiStyleSheetVersionFullTypeName = "Siemens.Simatic.Hmi.Utah.Styles.HmiStyleSheetVersion";
		public const string HmiStyleItemFullTypeName = "Siemens.Simatic.Hmi.Utah.Styles.HmiStyleItem";

		public const string DefaultCommandTargetFullTypeName = "Siemens.Simatic.Hmi.Utah.Framework.DefaultCommandTarget";

		public const string HmiReadBasicObjectFullTypeName = "Siemens.Simatic.Hmi.Utah.Database.HmiReadBasicObject";

		public const string FunctionListFullTypeName = "Siemens.Simatic.Hmi.Utah.Scripting.HmiFunctionList";
		public const string SystemFunctionFullTypeName = "Siemens.Simatic.Hmi.Utah.Scripting.HmiSystemFunction";
		public const string VBScriptFullTypeName = "Siemens.Simatic.Hmi.Utah.Scripting.HmiVBScript";
		public const string CScriptFullTypeName = "Siemens.Simatic.Hmi.Utah.Scripting.HmiCScript";
		public const string CHeaderFullTypeName = "Siemens.Simatic.Hmi.Utah.Scripting.HmiCHeader";

		public const string MigrationFullTypeName = "Siemens.Simatic.Hmi.Utah.Migration.MigrationSnapin";
		public const string DynamicSnapInFullTypeName = "Siemens.Simatic.Hmi.Utah.Dynamics.DynamicSnapIn";

        public const string ScreenItemFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.HmiScreenItem";
		public const string ActiveXContainerFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.ActiveXContainer";
		public const string ScreenItemButtonFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Button";
		public const string ScreenItemSoftkeyFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Softkey";
		public const string ScreenItemIOFieldFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.IOField";
		public const string ScreenItemGraphicViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.GraphicView";
		public const string ScreenItemScreenWindowFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.ScreenWindow";

		public const string ScreenItemChannelDiagnoseFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.ChannelDiagnose";
		public const string ScreenItemDiskSpaceViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.DiskSpaceView";
		public const string ScreenItemMediaPlayerFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MediaPlayer";
		public const string ScreenItemClockFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Clock";
		public const string ScreenItemGaugeFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Gauge";
		public const string ScreenItemUserViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.UserView";
		public const string ScreenItemHTMLBrowserFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.HTMLBrowser";
		public const string ScreenItemSliderFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Slider";
		public const string ScreenItemSymbolicIOFieldFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.SymbolicIOField";
		public const string ScreenItemWindowSliderFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.WindowSlider";
		public const string ScreenItemGraphicIOFieldFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.GraphicIOField";
		public const string ScreenItemCircleSegmentFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.CircleSegment";
		public const string ScreenItemEllipticalArcFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.EllipticalArc";
        public const string ScreenItemGraphXGroupFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Group";
		public const string ScreenItemNavigationButtonViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.NavigationButtonView";
		public const string ScreenItemPolylineFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Polyline";
		public const string ScreenItemPolygonFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Polygon";
		public const string ScreenItemTubePolylineFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.TubePolyline";
		public const string ScreenItemNCPartProgramViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.NCPartProgramView";
		public const string s_ScreenItemNCPartOperateViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.NCPartOperateView";
		public const string ScreenItemSmartClientViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.SmartClientView";
		public const string ScreenItemFunctionTrendControlFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.FunctionTrendControl";
		public const string ScreenItemAlarmViewFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.AlarmView";

		public const string ScreenItemSysDiagControlFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.SysDiagControl";

		public const string ScreenItemS7GraphOverviewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.S7GraphOverview";
		public const string ScreenItemPLCCodeViewerFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.PLCCodeViewer";
        
        public const string ILLoggingTagFullTypeName = "Siemens.Simatic.Hmi.BL.Logging.HmiLoggingTag";

        public const string ILFaceplateTypeFullTypeName = "Siemens.Simatic.Hmi.BL.ModernUI.Faceplate.HmiObject.IILFaceplateType";

        public const string ILScreenFullTypeName = "Siemens.Simatic.Hmi.BL.ModernUI.Screens.IILScreen";
        public const string ILScreenItemFullTypeName = "Siemens.Simatic.Hmi.BL.ModernUI.ScreenItems.IILScreenItem";
		public const string ScreenFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.HmiScreen";
		public const string HmiScreenUdtVersionInstanceName = "Siemens.Simatic.Hmi.Utah.GraphX.Library.HmiScreenUdtVersionInstanceAlien";
		public const string TemplateFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Template";
		public const string PopupScreenFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.PopupScreen";
		public const string SlideinScreenFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.SlideinScreen";
		public const string OverViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.OverView";
        public const string GlobalElementsViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.GlobalElementsView";
        public const string ScreenViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.ScreenView";
        public const string ScreenViewBaseFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.ScreenViewBase";

		public const string PrintConfigurationFullTypeName = "Siemens.Simatic.Hmi.Utah.Report.HmiPrintConfiguration";
		public const string ReportRuntimeFullTypeName = "Siemens.Simatic.Hmi.Utah.Report.HmiReport";
		public const string ReportSectionFullTypeName = "Siemens.Simatic.Hmi.Utah.Report.HmiReportSection";

		public const string Es2rtManagerFullTypeName = "Siemens.Simatic.Hmi.Utah.ES2RT.Manager.RTObject";
		public const string Es2rtServiceFullTypeName = "Siemens.Simatic.Hmi.Utah.ES2RT.Interfaces.IEs2rtBrokerDlc";

		public const string ProjectFullTypeName = "Siemens.Simatic.Hmi.Utah.Project.HmiProject";

		public const string TagFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiTag";

		public const string DeviceFullTypeName = "Siemens.Simatic.Hmi.Utah.Device.HmiDevice";

		public const string RecipeFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipe";
		public const string RecipeEntryFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipeEntry";
		public const string RecipeDataFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipeData";

		public const string CurveFullTypeName = "Siemens.Simatic.Hmi.Utah.Curve.HmiCurve";
		public const string TrendViewCurveFullTypeName = "Siemens.Simatic.Hmi.Utah.Curve.HmiTrendViewCurve";

		public const string TrendWindowFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiTrendWindow";
		public const string TimeAxisFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiTimeAxis";
		public const string ValueAxisFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiValueAxis";
		public const string ValueAxisSegmentFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiValueAxisSegment";
		public const string ValueColumnFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiValueColumn";
		public const string TimeColumnFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiTimeColumn";

		public const string OnlineTrendFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiOnlineTrend";
		public const string FunctionTrendFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiFunctionTrend";

		// e7_project s_ControlCollection
		public const string ControlStatusbarElementFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlStatusbarElement";
		public const string ControlToolbarButtonFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlToolbarButton";
		public const string ControlBlockFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlBlock";
		public const string ControlAlarmBlockFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiAlarmBlock";
		public const string ControlFilterFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlFilter";
		public const string ControlFilterExpressionFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlFilterExpression";
		public const string ControlProcessValueFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlProcessValue";
		public const string ControlOperatorAlarmFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiControlOperatorAlarm";
		public const string ControlTrendRulerBlockFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiTrendRulerBlock";
		public const string ControlUserArchiveBlockFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.Controls.HmiUserArchiveBlock";

		public const string AnalogAlarmLimitFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAnalogAlarmLimit";
		public const string AnalogAlarmFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAnalogAlarm";
		public const string ControllerAlarmFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiControllerAlarm";
		public const string UserEventFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiUserEvent";
		public const string DiscreteAlarmFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiDiscreteAlarm";
		public const string SystemEventFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiSystemEvent";
		public const string AlarmClassFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmClass";
		public const string AlarmSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmSettings";
		public const string AlarmGroupFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmGroup";
		public const string AlarmTextBlockFullTypeName = "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmTextBlock";

		public const string ConnectionFullTypeName = "Siemens.Simatic.Hmi.Utah.Communication.HmiConnection";
		public const string ASAddressFullTypeName = "Siemens.Simatic.Hmi.Utah.Communication.HmiAddress";
		public const string AreaPointerFullTypeName = "Siemens.Simatic.Hmi.Utah.Communication.HmiAreaPointer";

		public const string CrossRefObjectFullTypeName = "Siemens.Simatic.Hmi.Utah.CrossReference.CrossRefObject";

		public const string VersionStoreObjectFullTypeName = "Siemens.Simatic.Hmi.Utah.VersionStore.VersionStoreObject";
		public const string VersionStoreManagerFullTypeName = "Siemens.Simatic.Hmi.Utah.VersionStore.VersionStoreManager";
		public const string LogFileItemObjectFullTypeName = "Siemens.Simatic.Hmi.Utah.VersionStore.HmiLogFileItem";

		public const string TextLanguageFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiProjectLanguage";
		public const string TextLanguageSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiProjectLanguageSettings";
		public const string TextHmiUiLanguageFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiUiLanguage";
		public const string TextHmiUiLanguageSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiUiLanguageSettings";

		public const string TextFontFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiFont";
		public const string TextObjectFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiText";

		public const string TextListFullTypeName = "Siemens.Simatic.Hmi.Utah.TextAndGraphicLists.HmiTextList";
		public const string TextListEntryFullTypeName = "Siemens.Simatic.Hmi.Utah.TextAndGraphicLists.HmiTextListEntry";
		public const string GraphicListFullTypeName = "Siemens.Simatic.Hmi.Utah.TextAndGraphicLists.HmiGraphicList";
		public const string GraphicListEntryFullTypeName = "Siemens.Simatic.Hmi.Utah.TextAndGraphicLists.HmiGraphicListEntry";
		public const string ImageListFullTypeName = "Siemens.Simatic.Hmi.Utah.Lists.HmiImageList";
		public const string TextImageRangeFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiTextImageRange";

		public const string StructureTypeFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiStructureType";
		public const string StructureTypeMemberFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiStructureTypeMember";

		public const string HmiTagTableFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiTagTable";
		public const string HmiTagSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiTagSettings";
		public const string HmiMobileSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Wireless.HmiMobileSettings";
		public const string HmiRuntimeSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Device.HmiRuntimeSettings";
		public const string HmiUdtVersionFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiUdtVersion";
		public const string HmiStructureItemFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiStructureItem";
		public const string PlcStructureItemFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiStructureItem";

		public const string HmiILScriptSimpleFullName = "Siemens.Simatic.Hmi.BL.Scripting.HmiScriptSimple";
		public const string HmiILScriptLocalFullName = "Siemens.Simatic.Hmi.BL.Scripting.HmiScriptLocal";
		public const string HmiILScriptModuleFullName = "Siemens.Simatic.Hmi.BL.Scripting.HmiScriptModule";
		public const string HmiILScriptGlobalModuleFullName = "Siemens.Simatic.Hmi.BL.Scripting.GlobalScript.HmiScriptGlobalModule";
		public const string HmiILScriptGlobalSectionSimpleFullName = "Siemens.Simatic.Hmi.BL.Scripting.HmiScriptGlobalSectionSimple";
		public const string HmiILScriptGlobalSectionFullName = "Siemens.Simatic.Hmi.BL.Scripting.GlobalScript.HmiScriptGlobalSection";
		public const string HmiILScriptGlobalFullName = "Siemens.Simatic.Hmi.BL.Scripting.GlobalScript.HmiScriptGlobal";
		public const string HmiILScriptModuleContainerFullName = "Siemens.Simatic.Hmi.BL.Scripting.HmiScriptModuleContainer";

		public const string ILFunctionListFullTypeName = "Siemens.Simatic.Hmi.BL.SystemFunctions.HmiFunctionList";
		public const string ILFunctionListLocalFullTypeName = "Siemens.Simatic.Hmi.BL.SystemFunctions.HmiFunctionListLocal";
		public const string ILFunctionListModuleFullTypeName = "Siemens.Simatic.Hmi.BL.SystemFunctions.HmiFunctionListModule";
		public const string ILSystemFunctionFullTypeName = "Siemens.Simatic.Hmi.BL.SystemFunctions.HmiSystemFunction";

		public const string PlcStructureRootFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.PlcStructureRoot";

		public const string MultiplexEntryFullTypeName = "Siemens.Simatic.Hmi.Utah.Tag.HmiMultiplexEntry";

		public const string ScreenModuleTagFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiScreenModuleTag";

		public const string CpmStructureTagFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.DataFacet.CpmStructureTag";

		public const string UnifiedUdtFullTypeName = "Siemens.Simatic.Hmi.BL.Tag.UnifiedUdt.HmiUnifiedUdt";
		
		public const string CpmStructureMemberTagFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.DataFacet.CpmStructureMemberTag";
		
		public const string CpmArrayMemberTagFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.DataFacet.CpmArrayMemberTag";

		public const string CpmStructureTagDataFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.Model.CpmStructureTagData";
		public const string CpmStructureMemberTagDataFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.Model.CpmHmiStructureMemberTagData";
		public const string CpmStructureMemberTypeTagDataFullTypeName = "Siemens.Automation.Simatic.CPM.HMI.Model.CpmHmiStructureMemberTypeData"; 


		public const string ScreenModuleEditorFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.Design.ScreenModuleEditorView";

		public const string ScreenModuleViewFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.ScreenModuleView";
		public const string ScreenModuleVersionFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiScreenModuleVersion";
		public const string HmiScreenModuleViewFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiScreenModuleView";

		public const string PropertyInterfaceFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiPropertyInterface";
		public const string PropertyInterfaceCategoryFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiPropertyInterfaceCategory";
		public const string PropertyInterfacePropertyFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiPropertyInterfaceProperty";
		public const string PropertyInterfaceStructureMemberFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiPropertyInterfaceStructureMember";
		public const string PropertyInterfaceConnectionFullTypeName = "Siemens.Simatic.Hmi.Utah.Modules.ScreenModules.HmiPropertyInterfacePropertyConnection";

		public const string RTGroupFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiRTGroup";
		public const string RTAuthorizationFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiRTAuthorization";
		public const string RTUserFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiRTUser";
		public const string ObjectRTSecurityFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiObjectRTSecurity";
		public const string RTAdminSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiRTSecuritySettings";
		public const string RTHmiRTDeviceTagAssignmentFullTypeName = "Siemens.Simatic.Hmi.Utah.RTSecurity.HmiRTDeviceTagAssignment";

		public const string JobFullTypeName = "Siemens.Simatic.Hmi.Utah.Scheduler.HmiJob";

		public const string TaskFullTypeName = "Siemens.Simatic.Hmi.BL.Scheduler.TaskVirtualFolder";

		public const string CycleFullTypeName = "Siemens.Simatic.Hmi.Utah.Cycles.HmiCycle";

		public const string ImageFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiImage";
		public const string InternalImageFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiInternalImage";

		public const string SettingsEditorFullTypeName = "Siemens.Simatic.Hmi.Utah.SettingsEditor.HmiSettingsEditor";
		public const string FontItemFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiFontItem";

		public const string DataLogFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiDataLog";
		public const string AlarmLogFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiAlarmLog";
		public const string LoggingSettingFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiLoggingSetting";
		public const string AuditTrailLogFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiAuditTrailLog";
		public const string DataLoggingTagFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiDataLoggingTag";
		public const string DataLoggingTagILFullTypeName = "Siemens.Simatic.Hmi.BL.Logging.HmiLoggingTag";
		public const string CompressedDataLogFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiCompressedDataLog";
		public const string CompressedDataLoggingTagFullTypeName = "Siemens.Simatic.Hmi.Utah.Logging.HmiCompressedDataLoggingTag";

		public const string TextUserDictionFullTypeName = "Siemens.Simatic.Hmi.Utah.Dictionary.HmiUserDictionary";
		public const string TextSystemDictionaryFullTypeName = "Siemens.Simatic.Hmi.Utah.Dictionary.HmiSystemDictionary";

		public const string TextFontListFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiFontList";
		public const string OnlineLanguageFullTypeName = "Siemens.Simatic.Hmi.Utah.Text.HmiOnlineLanguage";

		public const string HmiLanguageAndFontSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiLanguageAndFontSettings";
		public const string HmiGraphXSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.HmiGraphXSettings";
		public const string HmiStyleAndThemeSettingsFullTypeName = "Siemens.Simatic.Hmi.Utah.Device.HmiStyleAndThemeSettings";

		// 660
		public const string ZoneFullTypeName = "Siemens.Simatic.Hmi.Utah.Wireless.HmiZone";
		public const string EffectiveRangeFullTypeName = "Siemens.Simatic.Hmi.Utah.Wireless.HmiEffectiveRange";
		public const string IWLANConnectorFullTypeName = "Siemens.Simatic.Hmi.Utah.Wireless.HmiIWLANConnector";
		public const string BoxBasedZoneFullTypeName = "Siemens.Simatic.Hmi.Utah.Wireless.HmiBoxBasedZone";

		public const string DeviceLanguageFontSettingFullTypeName = "Siemens.Simatic.Hmi.Utah.Globalization.HmiDeviceLanguageFontSetting"; 
        
		// 630
		public const string S7HmiPlantFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiPlant";
		public const string S7HmiProjectFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiProject";
		public const string S7HmiStationFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiStation";
		public const string S7HmiNodeFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiNode";
		public const string S7HmiPartnerFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiPartner";
		public const string S7HmiDeviceFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiDevice";
		public const string S7HmiConnectionFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiConnection";
		public const string S7HmiSubnetFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiSubnet";
		public const string S7HmiAlarmSMsgFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiAlarmSMsg";
		public const string S7HmiProxyFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiProxy";
		public const string S7HmiTLFullTypeName = "Siemens.Simatic.Hmi.Utah.TIA.Synchronizer.Image.S7HmiTL";

		public const string EventScriptFullTypeName = "Siemens.Simatic.Hmi.Utah.Dynamics.EventScript";

		public const string MenusAndToolbarsFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MenusAndToolBars.HmiMenuToolBarConfiguration";
		public const string MTBMenuFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MenusAndToolBars.HmiMenu";
		public const string MTBMenuItemFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MenusAndToolBars.HmiMenuItem";
		public const string MTBToolbarFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MenusAndToolBars.HmiToolbar";
		public const string MTBToolbarItemFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.MenusAndToolBars.HmiToolbarItem";
		#endregion types

		#region UserArchive

		private static Type fUAArchive;
		public const string UAArchiveFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAArchive";

		private static Type fUAArchiveElement;
		public const string UAArchiveElementFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAArchiveElement";

		private static Type fUAArchiveRecord;
		public const string UAArchiveRecordFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAArchiveRecord";

		private static Type fUAView;
		public const string UAViewFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAView";

		private static Type fUAViewElement;
		public const string UAViewElementFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAViewElement";

		private static Type fHmiRecipeView;
		public const string HmiRecipeViewFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipeView";

		private static Type fHmiRecipeViewElement;
		public const string HmiRecipeViewElementFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipeViewElement";

		private static Type fUAViewRelation;
		public const string UAViewRelationFullTypeName = "Siemens.Simatic.Hmi.Utah.UserArchive.HmiUAViewRelation";

		private static Type fRecipeView;
		public const string RecipeViewFullTypeName = "Siemens.Simatic.Hmi.Utah.GraphX.RecipeView";

		private static Type fRecipeViewElement;
		public const string RecipeViewElementFullTypeName = "Siemens.Simatic.Hmi.Utah.Recipe.HmiRecipeViewElement";
		#endregion UserArchive

		#region Default

		public const string DefaultNamespace = "Siemens.Welrator.Hmi.Utah";

		private static readonly IKnownTypes s_KnownTypes;
		private static readonly ITypeCache s_Cache;
		private static readonly IAssemblyCache s_AssemblyCache;

		#endregion Default

		#region Known Types

		/// <summary>
		/// Gets the full qualified name of the type HmiUnknown.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiUnknown
		{
			// Lazy: the first read calls Resolve. Every Type getter in this class follows this
			// pattern. If Resolve returns null, the field stays null and each later read asks
			// Resolve again, which then answers from its cache.
			get
			{
				if (null == fHmiUnknown)
				{
					fHmiUnknown = Resolve(HmiUnknownFullTypeName);
				}
				return fHmiUnknown;
			}
		}

		/// <summary>
		/// Determines whether the specified type qualified HmiType.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///  <c>true</c> if the specified type2Check is a HmiType; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiUnknown(Type type2Check)
		{
			// Null input is never a match. Every Is* check in this class starts with this rule.
			if (null == type2Check)
			{
				return false;
			}

			// Before the getter has run, the match is by FullName. Any loaded type with that name
			// counts, whichever assembly it came from.
			if (null == fHmiUnknown)
			{
				return type2Check.FullName == HmiUnknownFullTypeName;
			}

			// After the getter has run, the match is by reference. A same-named type loaded
			// separately then no longer counts. The same switch applies to every Is* check below.
			return (fHmiUnknown == type2Check);
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiTextualReference.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiTextualReference
		{
			get
			{
				if (null == fHmiTextualReference)
				{
					fHmiTextualReference = Resolve(HmiTextualReferenceFullTypeName);
				}
				return fHmiTextualReference;
			}
		}

		/// <summary>
		/// Determines whether the specified type qualified HmiTextualReference.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///  <c>true</c> if the specified type2Check is a HmiType; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiTextualReference(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}

			if (null == fHmiTextualReference)
			{
				return type2Check.FullName == HmiTextualReferenceFullTypeName;
			}

			return (fHmiTextualReference == type2Check);
		}

		/// <summary>
		/// Gets the full qualified name of the type UserArchiveControl.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type UserArchiveControl
		{
			get
			{
				if (null == fUserArchiveControl)
				{
					fUserArchiveControl = Resolve(UserArchiveControlFullTypeName);
				}
				return fUserArchiveControl;
			}
		}

		/// <summary>
		/// Determines whether the specified type2_check qualified as UserArchiveControl.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type UserArchiveControl;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsUserArchiveControl(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fUserArchiveControl)
			{
				return type2Check.FullName == UserArchiveControlFullTypeName;
			}
			return fUserArchiveControl == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiAlarmWindow.
		/// </summary>
		/// <value>
		/// The name of the attribut.
		/// </value>
		public static Type HmiAlarmWindow
		{
			get
			{
				if (null == fAlarmWindow)
				{
					fAlarmWindow = Resolve(HmiAlarmWindowTypeName);
				}
				return fAlarmWindow;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiAlarmIndicator.
		/// </summary>
		/// <value>
		/// The name of the attribut.
		/// </value>
		public static Type HmiAlarmIndicator
		{
			get
			{
				if (null == fAlarmIndicator)
				{
					fAlarmIndicator = Resolve(HmiAlarmIndicatorTypeName);
				}
				return fAlarmIndicator;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type SysDiagWindow.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type SysDiagWindow
		{
			get
			{
				if (null == fSysDiagWindow)
				{
					fSysDiagWindow = Resolve(SysDiagWindowFullTypeName);
				}
				return fSysDiagWindow;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as SysDiagWindow.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type SysDiagWindow;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSysDiagWindow(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fSysDiagWindow)
			{
				return type2Check.FullName == SysDiagWindowFullTypeName;
			}
			return fSysDiagWindow == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiTheme.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiTheme
		{
			get
			{
				if (null == fHmiTheme)
				{
					fHmiTheme = Resolve(HmiThemeFullTypeName);
				}
				return fHmiTheme;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiTheme.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiTheme;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiTheme(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiTheme)
			{
				return type2Check.FullName == HmiThemeFullTypeName;
			}
			return fHmiTheme == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyle.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiStyle
		{
			get
			{
				if (null == fHmiStyle)
				{
					fHmiStyle = Resolve(HmiStyleFullTypeName);
				}
				return fHmiStyle;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiStyle.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiStyle;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiStyle(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStyle)
			{
				return type2Check.FullName == HmiStyleFullTypeName;
			}
			return fHmiStyle == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyleVersion.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiStyleVersion
		{
			get
			{
				if (null == fHmiStyleVersion)
				{
					fHmiStyleVersion = Resolve(HmiStyleVersionFullTypeName);
				}
				return fHmiStyleVersion;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiStyleVersion.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiStyleVersion;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiStyleVersion(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStyleVersion)
			{
				return type2Check.FullName == HmiStyleVersionFullTypeName;
			}
			return fHmiStyleVersion == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyleSheet.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiStyleSheet
		{
			get
			{
				if (null == fHmiStyleSheet)
				{
					fHmiStyleSheet = Resolve(HmiStyleSheetFullTypeName);
				}
				return fHmiStyleSheet;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiStyleSheet.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiStyleSheet;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiStyleSheet(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStyleSheet)
			{
				return type2Check.FullName == HmiStyleSheetFullTypeName;
			}
			return fHmiStyleSheet == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyleSheetVersion.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiStyleSheetVersion
		{
			get
			{
				if (null == fHmiStyleSheetVersion)
				{
					fHmiStyleSheetVersion = Resolve(HmiStyleSheetVersionFullTypeName);
				}
				return fHmiStyleSheetVersion;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiStyleSheetVersion.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiStyleSheetVersion;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiStyleSheetVersion(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStyleSheetVersion)
			{
				return type2Check.FullName == HmiStyleSheetVersionFullTypeName;
			}
			return fHmiStyleSheetVersion == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyleItem.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiStyleItem
		{
			get
			{
				if (null == fHmiStyleItem)
				{
					fHmiStyleItem = Resolve(HmiStyleItemFullTypeName);
				}
				return fHmiStyleItem;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as HmiStyleItem.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type HmiStyleItem;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiStyleItem(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStyleItem)
			{
				return type2Check.FullName == HmiStyleItemFullTypeName;
			}
			return fHmiStyleItem == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type DefaultCommandTarget.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type DefaultCommandTarget
		{
			get
			{
				if (null == fDefaultCommandTarget)
				{
					fDefaultCommandTarget = Resolve(DefaultCommandTargetFullTypeName);
				}
				return fDefaultCommandTarget;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiReadBasicObject.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type HmiReadBasicObject
		{
			get
			{
				if (null == fHmiReadBasicObject)
				{
					fHmiReadBasicObject = Resolve(HmiReadBasicObjectFullTypeName);
				}
				return fHmiReadBasicObject;
			}
		}

		/// <summary>
		/// Determines whether the specified typeName2_check qualified as HmiReadBasic.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the typeName2_check is of type HmiReadBasic;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsHmiReadBasic(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiReadBasicObject)
			{
				return type2Check.FullName == HmiReadBasicObjectFullTypeName;
			}
			return fHmiReadBasicObject == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type FunctionList.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type FunctionList
		{
			get
			{
				if (null == fFunctionList)
				{
					fFunctionList = Resolve(FunctionListFullTypeName);
				}
				return fFunctionList;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as FunctionList.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type FunctionList;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsFunctionList(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fFunctionList)
			{
				return type2Check.FullName == FunctionListFullTypeName;
			}
			return fFunctionList == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type SystemFunction.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type SystemFunction
		{
			get
			{
				if (null == fSystemFunction)
				{
					fSystemFunction = Resolve(SystemFunctionFullTypeName);
				}
				return fSystemFunction;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as SystemFunction.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type SystemFunction;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSystemFunction(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fSystemFunction)
			{
				return type2Check.FullName == SystemFunctionFullTypeName;
			}
			return fSystemFunction == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type VBScript.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type VBScript
		{
			get
			{
				if (null == fVBScript)
				{
					fVBScript = Resolve(VBScriptFullTypeName);
				}
				return fVBScript;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as VBScript.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type VBScript;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsVBScript(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fVBScript)
			{
				return type2Check.FullName == VBScriptFullTypeName;
			}
			return fVBScript == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type CScript.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type CScript
		{
			get
			{
				if (null == fCScript)
				{
					fCScript = Resolve(CScriptFullTypeName);
				}
				return fCScript;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as CScript.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type CScript;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCScript(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCScript)
			{
				return type2Check.FullName == CScriptFullTypeName;
			}
			return fCScript == type2Check;
		}
		
		/// <summary>
		/// Gets the full qualified name of the type CHeader.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type CHeader
		{
			get
			{
				if (null == fCHeader)
				{
					fCHeader = Resolve(CHeaderFullTypeName);
				}
				return fCHeader;
			}
		}


		/// <summary>
		/// Determines whether the specified type2_check qualified as CHeader.
		/// </summary>
		/// <param name="type2Check">The type to check.</param>
		/// <returns>
		///   <c>true</c> if the type2_check is of type CHeader;
		///   otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCHeader(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCHeader)
			{
				return type2Check.FullName == CHeaderFullTypeName;
			}
			return fCHeader == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Migration.
		/// </summary>
		/// <value>
		/// The name of the attribute.
		/// </value>
		public static Type Migration
		{
			get
			{
				if (null == migration)
				{
					migration = Resolve(MigrationFullTypeName);
				}
				return migration;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type DynamicSnapIn.
		/// </summary>
		public static Type DynamicSnapIn
		{
			get
			{
				if (null == fDynamicSnapIn)
				{
					fDynamicSnapIn = Resolve(DynamicSnapInFullTypeName);
				}
				return fDynamicSnapIn;
			}
		}

		public static bool IsDynamicSnapIn(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fDynamicSnapIn)
			{
				return type2Check.FullName == DynamicSnapInFullTypeName;
			}
			return fDynamicSnapIn == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItem.
		/// </summary>
		public static Type ScreenItem
		{
			get
			{
				if (null == fScreenItem)
				{
					fScreenItem = Resolve(ScreenItemFullTypeName);
				}
				return fScreenItem;
			}
		}

		/// <summary>
		/// A type counts as a screen item if it matches either the IL screen item or HmiScreenItem.
		/// </summary>
		public static bool IsScreenItem(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			// The IL check comes first, so the IL type matches whether or not fScreenItem has been
			// resolved.
			if (IsILScreenItem(type2Check))
			{
				return true;
			}
			if (null == fScreenItem)
			{
				return type2Check.FullName == ScreenItemFullTypeName;
			}
			return fScreenItem == type2Check;
		}

        /// <summary>
        /// No Type getter here sets fGraphXGroup, so this check compares by expanded name while the
        /// field is null.
        /// </summary>
        public static bool IsGraphXGroup(Type type2Check)
        {
            if (null == type2Check)
            {
                return false;
            }
            if (null == fGraphXGroup)
            {
                // Passes a partial name that FullName expands through the cache. The result
                // depends on what the cache has registered.
                return type2Check.FullName == FullName(".GraphX.Group");
            }
            return fGraphXGroup == type2Check;
        }

        /// <summary>
        /// No getter here sets fActiveXContainer, so this check compares by name while the field is
        /// null.
        /// </summary>
        public static bool IsActiveXContainer(Type type2Check)
        {
	        if (type2Check == null)
	        {
		        return false;
	        }
	        if (fActiveXContainer == null)
	        {
		        return type2Check.FullName == ActiveXContainerFullTypeName;
	        }
	        return fActiveXContainer == type2Check;
        }

        /// <summary>
		/// Gets the full qualified name of the type ScreenItemButton.
		/// </summary>
		public static Type ScreenItemButton
		{
			get
			{
				if (null == fButton)
				{
					fButton = Resolve(ScreenItemButtonFullTypeName);
				}
				return fButton;
			}
		}

		public static bool IsScreenItemButton(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fButton)
			{
				return type2Check.FullName == ScreenItemButtonFullTypeName;
			}
			return fButton == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemPolyline.
		/// </summary>
		public static Type ScreenItemPolyline
		{
			get
			{
				if (null == fPolyline)
				{
					fPolyline = Resolve(ScreenItemPolylineFullTypeName);
				}
				return fPolyline;
			}
		}

		public static bool IsScreenItemPolyline(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fPolyline)
			{
				return type2Check.FullName == ScreenItemPolylineFullTypeName;
			}
			return fPolyline == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemPolygon.
		/// </summary>
		public static Type ScreenItemPolygon
		{
			get
			{
				if (null == fPolygon)
				{
					fPolygon = Resolve(ScreenItemPolygonFullTypeName);
				}
				return fPolygon;
			}
		}

		public static bool IsScreenItemPolygon(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fPolygon)
			{
				return type2Check.FullName == ScreenItemPolygonFullTypeName;
			}
			return fPolygon == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemTubePolyline.
		/// </summary>
		public static Type ScreenItemTubePolyline
		{
			get
			{
				if (null == fTubePolyline)
				{
					fTubePolyline = Resolve(ScreenItemTubePolylineFullTypeName);
				}
				return fTubePolyline;
			}
		}

		public static bool IsScreenItemTubePolyline(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTubePolyline)
			{
				return type2Check.FullName == ScreenItemTubePolylineFullTypeName;
			}
			return fTubePolyline == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemSoftkey.
		/// </summary>
		public static Type ScreenItemSoftkey
		{
			get
			{
				if (null == fSoftkey)
				{
					fSoftkey = Resolve(ScreenItemSoftkeyFullTypeName);
				}
				return fSoftkey;
			}
		}

		public static bool IsScreenItemSoftkey(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fSoftkey)
			{
				return type2Check.FullName == ScreenItemSoftkeyFullTypeName;
			}
			return fSoftkey == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemIOField.
		/// </summary>
		public static Type ScreenItemIOField
		{
			get
			{
				if (null == fIOField)
				{
					fIOField = Resolve(ScreenItemIOFieldFullTypeName);
				}
				return fIOField;
			}
		}

		public static bool IsScreenItemIOField(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fIOField)
			{
				return type2Check.FullName == ScreenItemIOFieldFullTypeName;
			}
			return fIOField == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenItemGraphicView.
		/// </summary>
		public static Type ScreenItemGraphicView
		{
			get
			{
				if (null == fGraphicView)
				{
					fGraphicView = Resolve(ScreenItemGraphicViewFullTypeName);
				}
				return fGraphicView;
			}
		}

		public static bool IsScreenItemGraphicView(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fGraphicView)
			{
				return type2Check.FullName == ScreenItemGraphicViewFullTypeName;
			}
			return fGraphicView == type2Check;
		}


		/// <summary>
		/// Gets the full qualified name of the type ScreenItemScreenWindow.
		/// </summary>
		public static Type ScreenItemScreenWindow
		{
			get
			{
				if (null == fScreenWindow)
				{
					fScreenWindow = Resolve(ScreenItemScreenWindowFullTypeName);
				}
				return fScreenWindow;
			}
		}

		public static bool IsScreenItemScreenWindow(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fScreenWindow)
			{
				return type2Check.FullName == ScreenItemScreenWindowFullTypeName;
			}
			return fScreenWindow == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ILLoggingTag.
		/// </summary>
		public static Type ILLoggingTag
		{
			get
			{
				if (s_ILLoggingTag == null)
				{
					s_ILLoggingTag = Resolve(ILLoggingTagFullTypeName);
				}
				return s_ILLoggingTag;
			}
		}

        /// <summary>
        /// The name here refers to an interface name.
        /// </summary>
        public static bool IsILFaceplateType(Type type2Check)
        {
            if (type2Check == null)
            {
                return false;
            }
            if (s_ILFaceplateType == null)
            { 
                return type2Check.FullName == ILFaceplateTypeFullTypeName;
            }
            return s_ILFaceplateType == type2Check;
        }

        public static Type ILFaceplateType
        { 
            get
            {
                if (s_ILFaceplateType == null)
                {
                    s_ILFaceplateType = Resolve(ILFaceplateTypeFullTypeName);
                }
                return s_ILFaceplateType;
            }
        }
		
        public static bool IsILScreen(Type type2Check)
        {
			if (type2Check == null)
			{
				return false;
			}
			if (s_ILScreen == null)
			{
				return type2Check.FullName == ILScreenFullTypeName;
			}
			return s_ILScreen == type2Check;
		}

		public static Type ILScreen
		{
			get
			{
				if (s_ILScreen == null)
				{
					s_ILScreen = Resolve(ILScreenFullTypeName);
				}
				return s_ILScreen;
			}
		}

		public static bool IsILScreenItem(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (s_ILScreenItem == null)
			{
				return type2Check.FullName == ILScreenItemFullTypeName;
			}
			return s_ILScreenItem == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ILScreenItem.
		/// </summary>
		public static Type ILScreenItem
		{
			get
			{
				if (s_ILScreenItem == null)
				{
					s_ILScreenItem = Resolve(ILScreenItemFullTypeName);
				}
				return s_ILScreenItem;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type Screen.
		/// </summary>
		public static Type Screen
		{
			get
			{
				if (null == fScreen)
				{
					fScreen = Resolve(ScreenFullTypeName);
				}
				return fScreen;
			}
		}

		/// <summary>
		/// Resolves the same name as Screen but keeps its own field. Reading one of them does not
		/// fill the other.
		/// </summary>
		public static Type HmiScreen
		{
			get
			{
				if (null == fHmiScreen)
				{
					fHmiScreen = Resolve(ScreenFullTypeName);
				}
				return fHmiScreen;
			}
		}

		/// <summary>
		/// Compares against fHmiScreen only. Reading Screen alone leaves this check name-based.
		/// </summary>
		public static bool IsHmiScreen(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiScreen)
			{
				return type2Check.FullName == ScreenFullTypeName;
			}
			return fHmiScreen == type2Check;
		}

		public static Type HmiScreenUdtVersionInstance
		{
			get
			{
				if (null == fHmiScreenUdtVersionInstance)
				{
					fHmiScreenUdtVersionInstance = Resolve(HmiScreenUdtVersionInstanceName);
				}
				return fHmiScreenUdtVersionInstance;
			}
		}

		public static bool IsHmiScreenUdtVersionInstance(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiScreenUdtVersionInstance)
			{
				return type2Check.FullName == HmiScreenUdtVersionInstanceName;
			}
			return fHmiScreenUdtVersionInstance == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Template.
		/// </summary>
		public static Type Template
		{
			get
			{
				if (null == fTemplate)
				{
					fTemplate = Resolve(TemplateFullTypeName);
				}
				return fTemplate;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type PopupScreen.
		/// </summary>
		public static Type PopupScreen
		{
			get
			{
				if (null == fPopupScreen)
				{
					fPopupScreen = Resolve(PopupScreenFullTypeName);
				}
				return fPopupScreen;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type SlideinScreen.
		/// </summary>
		public static Type SlideinScreen
		{
			get
			{
				if (null == fSlideinScreen)
				{
					fSlideinScreen = Resolve(SlideinScreenFullTypeName);
				}
				return fSlideinScreen;
			}
		}


		/// <summary>
		/// Gets the full qualified name of the type OverView.
		/// </summary>
		public static Type OverView
		{
			get
			{
				if (null == fOverView)
				{
					fOverView = Resolve(OverViewFullTypeName);
				}
				return fOverView;
			}
		}

        public static Type ScreenView
        {
	        get
	        {
		        if (null == fScreenView)
		        {
			        fScreenView = Resolve(ScreenViewFullTypeName);
		        }
		        return fScreenView;
	        }
        }

        public static Type ScreenViewBase
        {
	        get
	        {
		        if (null == fScreenViewBase)
		        {
			        fScreenViewBase = Resolve(ScreenViewBaseFullTypeName);
		        }
		        return fScreenViewBase;
	        }
        }

        /// <summary>
        /// When fScreen is still null, this compares against ScreenFullTypeName. When
        /// fScreen is set, it compares against the type resolved from ScreenFullTypeName.
        /// </summary>
        public static bool IsScreen(Type type2Check)
        {
            if (null == type2Check)
            {
                return false;
            }
            if (null == fScreen)
            {
                return type2Check.FullName == ScreenFullTypeName;
            }
            return fScreen == type2Check;
        }

        /// <summary>
		/// Gets the full qualified name of the type PrintConfiguration.
		/// </summary>
		public static Type PrintConfiguration
		{
			get
			{
				if (null == fPrintConfiguration)
				{
					fPrintConfiguration = Resolve(PrintConfigurationFullTypeName);
				}
				return fPrintConfiguration;
			}
		}

		public static bool IsPrintConfiguration(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fPrintConfiguration)
			{
				return type2Check.FullName == PrintConfigurationFullTypeName;
			}
			return fPrintConfiguration == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ReportRuntime.
		/// </summary>
		public static Type ReportRuntime
		{
			get
			{
				if (null == fReportRuntime)
				{
					fReportRuntime = Resolve(ReportRuntimeFullTypeName);
				}
				return fReportRuntime;
			}
		}

		public static bool IsReportRuntime(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fReportRuntime)
			{
				return type2Check.FullName == ReportRuntimeFullTypeName;
			}
			return fReportRuntime == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ReportSection.
		/// </summary>
		public static Type ReportSection
		{
			get
			{
				if (null == fReportSection)
				{
					fReportSection = Resolve(ReportSectionFullTypeName);
				}
				return fReportSection;
			}
		}

		public static bool IsReportSection(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fReportSection)
			{
				return type2Check.FullName == ReportSectionFullTypeName;
			}
			return fReportSection == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Es2rtManager.
		/// </summary>
		public static Type Es2rtManager
		{
			get
			{
				if (null == fEs2rtManager)
				{
					fEs2rtManager = Resolve(Es2rtManagerFullTypeName);
				}
				return fEs2rtManager;
			}
		}

		public static Type Es2rtService
		{
			get
			{
				if (null == fEs2rtService)
				{
					fEs2rtService = Resolve(Es2rtServiceFullTypeName);
				}
				return fEs2rtService;
			}
		}

		// not supported right now, because the IEs2rtBrokerDlc is a interface in hmi
		public static bool IsEs2rt(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}

			// When fEs2rtManager is null, this compares by the service interface name. When it is
			// set, it compares by reference to the manager type.
			if (null == fEs2rtManager)
			{
				return type2Check.FullName == Es2rtServiceFullTypeName;
			}
			return fEs2rtManager == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Project.
		/// </summary>
		public static Type Project
		{
			get
			{
				if (null == fProject)
				{
					fProject = Resolve(ProjectFullTypeName);
				}
				return fProject;
			}
		}

		public static bool IsProject(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fProject)
			{
				return type2Check.FullName == ProjectFullTypeName;
			}
			return fProject == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Tag.
		/// </summary>
		public static Type Tag
		{
			get
			{
				if (null == fTag)
				{
					fTag = Resolve(TagFullTypeName);
				}
				return fTag;
			}
		}

		/// <summary>
		/// A type counts as a tag if any of several types matches: the resolved tag or
		/// screen-module tag, either of their names, or any Cpm tag name.
		/// </summary>
		public static bool IsTag(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			// The reference checks come first and the name checks always run after them. So,
			// unlike the other Is* checks, a same-named type still matches after resolution.
			if (null != fTag && fTag == type2Check)
			{
				return true;
			}
			if (null != fScreenModuleTag && fScreenModuleTag == type2Check)
			{
				return true;
			}
			if (type2Check.FullName == TagFullTypeName)
			{
				return true;
			}
			if (type2Check.FullName == ScreenModuleTagFullTypeName)
			{
				return true;
			}
			if (IsCpmTag(type2Check))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This check is by name only and has no cached Type. There are four accepted names.
		/// </summary>
		public static bool IsCpmTag(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			return type2Check.FullName == CpmStructureTagFullTypeName 
			       || type2Check.FullName == UnifiedUdtFullTypeName 
			       || type2Check.FullName == CpmStructureMemberTagFullTypeName
			       || type2Check.FullName == CpmArrayMemberTagFullTypeName; 
 		}
		
		/// <summary>
		/// This check is by name only. CpmStructureMemberTypeTagDataFullTypeName is not among the
		/// accepted names.
		/// </summary>
		public static bool IsCpmTagData(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			return type2Check.FullName == CpmStructureTagDataFullTypeName 
			       || type2Check.FullName == CpmStructureMemberTagDataFullTypeName; 
		}

		/// <summary>
		/// Gets the full qualified name of the type Device.
		/// </summary>
		public static Type Device
		{
			get
			{
				if (null == fDevice)
				{
					fDevice = Resolve(DeviceFullTypeName);
				}
				return fDevice;
			}
		}

		public static bool IsDevice(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fDevice)
			{
				return type2Check.FullName == DeviceFullTypeName;
			}
			return fDevice == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Recipe.
		/// </summary>
		public static Type Recipe
		{
			get
			{
				if (null == fRecipe)
				{
					fRecipe = Resolve(RecipeFullTypeName);
				}
				return fRecipe;
			}
		}

		public static bool IsRecipe(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fRecipe)
			{
				return type2Check.FullName == RecipeFullTypeName;
			}
			return fRecipe == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type RecipeEntry.
		/// </summary>
		public static Type RecipeEntry
		{
			get
			{
				if (null == fRecipeEntry)
				{
					fRecipeEntry = Resolve(RecipeEntryFullTypeName);
				}
				return fRecipeEntry;
			}
		}

		public static bool IsRecipeEntry(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fRecipeEntry)
			{
				return type2Check.FullName == RecipeEntryFullTypeName;
			}
			return fRecipeEntry == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type RecipeData.
		/// </summary>
		public static Type RecipeData
		{
			get
			{
				if (null == fRecipeData)
				{
					fRecipeData = Resolve(RecipeDataFullTypeName);
				}
				return fRecipeData;
			}
		}

		public static bool IsRecipeData(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fRecipeData)
			{
				return type2Check.FullName == RecipeDataFullTypeName;
			}
			return fRecipeData == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Curve.
		/// </summary>
		public static Type Curve
		{
			get
			{
				if (null == fCurve)
				{
					fCurve = Resolve(CurveFullTypeName);
				}
				return fCurve;
			}
		}

		public static bool IsCurve(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCurve)
			{
				return type2Check.FullName == CurveFullTypeName;
			}
			return fCurve == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TrendViewCurve.
		/// </summary>
		public static Type TrendViewCurve
		{
			get
			{
				if (null == fTrendViewCurve)
				{
					fTrendViewCurve = Resolve(TrendViewCurveFullTypeName);
				}
				return fTrendViewCurve;
			}
		}

		public static bool IsTrendViewCurve(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTrendViewCurve)
			{
				return type2Check.FullName == TrendViewCurveFullTypeName;
			}
			return fTrendViewCurve == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TrendWindow.
		/// </summary>
		public static Type TrendWindow
		{
			get
			{
				if (null == fTrendWindow)
				{
					fTrendWindow = Resolve(TrendWindowFullTypeName);
				}
				return fTrendWindow;
			}
		}

		public static bool IsTrendWindow(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTrendWindow)
			{
				return type2Check.FullName == TrendWindowFullTypeName;
			}
			return fTrendWindow == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TimeAxis.
		/// </summary>
		public static Type TimeAxis
		{
			get
			{
				if (null == fTimeAxis)
				{
					fTimeAxis = Resolve(TimeAxisFullTypeName);
				}
				return fTimeAxis;
			}
		}

		public static bool IsTimeAxis(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTimeAxis)
			{
				return type2Check.FullName == TimeAxisFullTypeName;
			}
			return fTimeAxis == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ValueAxis.
		/// </summary>
		public static Type ValueAxis
		{
			get
			{
				if (null == fValueAxis)
				{
					fValueAxis = Resolve(ValueAxisFullTypeName);
				}
				return fValueAxis;
			}
		}

		public static bool IsValueAxis(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fValueAxis)
			{
				return type2Check.FullName == ValueAxisFullTypeName;
			}
			return fValueAxis == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ValueAxisSegment.
		/// </summary>
		public static Type ValueAxisSegment
		{
			get
			{
				if (null == fValueAxisSegment)
				{
					fValueAxisSegment = Resolve(ValueAxisSegmentFullTypeName);
				}
				return fValueAxisSegment;
			}
		}

		public static bool IsValueAxisSegment(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fValueAxisSegment)
			{
				return type2Check.FullName == ValueAxisSegmentFullTypeName;
			}
			return fValueAxisSegment == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ValueColumn.
		/// </summary>
		public static Type ValueColumn
		{
			get
			{
				if (null == fValueColumn)
				{
					fValueColumn = Resolve(ValueColumnFullTypeName);
				}
				return fValueColumn;
			}
		}

		public static bool IsValueColumn(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fValueColumn)
			{
				return type2Check.FullName == ValueColumnFullTypeName;
			}
			return fValueColumn == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TimeColumn.
		/// </summary>
		public static Type TimeColumn
		{
			get
			{
				if (null == fTimeColumn)
				{
					fTimeColumn = Resolve(TimeColumnFullTypeName);
				}
				return fTimeColumn;
			}
		}

		public static bool IsTimeColumn(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTimeColumn)
			{
				return type2Check.FullName == TimeColumnFullTypeName;
			}
			return fTimeColumn == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type OnlineTrend.
		/// </summary>
		public static Type OnlineTrend
		{
			get
			{
				if (null == fOnlineTrend)
				{
					fOnlineTrend = Resolve(OnlineTrendFullTypeName);
				}
				return fOnlineTrend;
			}
		}

		public static bool IsOnlineTrend(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fOnlineTrend)
			{
				return type2Check.FullName == OnlineTrendFullTypeName;
			}
			return fOnlineTrend == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type FunctionTrend.
		/// </summary>
		public static Type FunctionTrend
		{
			get
			{
				if (null == fFunctionTrend)
				{
					fFunctionTrend = Resolve(FunctionTrendFullTypeName);
				}
				return fFunctionTrend;
			}
		}

		public static bool IsFunctionTrend(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fFunctionTrend)
			{
				return type2Check.FullName == FunctionTrendFullTypeName;
			}
			return fFunctionTrend == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlStatusbarElement.
		/// </summary>
		public static Type ControlStatusbarElement
		{
			get
			{
				if (null == fControlStatusbarElement)
				{
					fControlStatusbarElement = Resolve(ControlStatusbarElementFullTypeName);
				}
				return fControlStatusbarElement;
			}
		}

		public static bool IsControlStatusbarElement(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlStatusbarElement)
			{
				return type2Check.FullName == ControlStatusbarElementFullTypeName;
			}
			return fControlStatusbarElement == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlToolbarButton.
		/// </summary>
		public static Type ControlToolbarButton
		{
			get
			{
				if (null == fControlToolbarButton)
				{
					fControlToolbarButton = Resolve(ControlToolbarButtonFullTypeName);
				}
				return fControlToolbarButton;
			}
		}

		public static bool IsControlToolbarButton(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlToolbarButton)
			{
				return type2Check.FullName == ControlToolbarButtonFullTypeName;
			}
			return fControlToolbarButton == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlBlock.
		/// </summary>
		public static Type ControlBlock
		{
			get
			{
				if (null == fControlBlock)
				{
					fControlBlock = Resolve(ControlBlockFullTypeName);
				}
				return fControlBlock;
			}
		}

		public static bool IsControlBlock(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlBlock)
			{
				return type2Check.FullName == ControlBlockFullTypeName;
			}
			return fControlBlock == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlAlarmBlock.
		/// </summary>
		public static Type ControlAlarmBlock
		{
			get
			{
				if (null == fControlAlarmBlock)
				{
					fControlAlarmBlock = Resolve(ControlAlarmBlockFullTypeName);
				}
				return fControlAlarmBlock;
			}
		}

		public static bool IsControlAlarmBlock(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlAlarmBlock)
			{
				return type2Check.FullName == ControlAlarmBlockFullTypeName;
			}
			return fControlAlarmBlock == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlFilter.
		/// </summary>
		public static Type ControlFilter
		{
			get
			{
				if (null == fControlFilter)
				{
					fControlFilter = Resolve(ControlFilterFullTypeName);
				}
				return fControlFilter;
			}
		}

		public static bool IsControlFilter(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlFilter)
			{
				return type2Check.FullName == ControlFilterFullTypeName;
			}
			return fControlFilter == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlFilterExpression.
		/// </summary>
		public static Type ControlFilterExpression
		{
			get
			{
				if (null == fControlFilterExpression)
				{
					fControlFilterExpression = Resolve(ControlFilterExpressionFullTypeName);
				}
				return fControlFilterExpression;
			}
		}

		public static bool IsControlFilterExpression(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlFilterExpression)
			{
				return type2Check.FullName == ControlFilterExpressionFullTypeName;
			}
			return fControlFilterExpression == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlProcessValue.
		/// </summary>
		public static Type ControlProcessValue
		{
			get
			{
				if (null == fControlProcessValue)
				{
					fControlProcessValue = Resolve(ControlProcessValueFullTypeName);
				}
				return fControlProcessValue;
			}
		}

		public static bool IsControlProcessValue(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlProcessValue)
			{
				return type2Check.FullName == ControlProcessValueFullTypeName;
			}
			return fControlProcessValue == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlOperatorAlarm.
		/// </summary>
		public static Type ControlOperatorAlarm
		{
			get
			{
				if (null == fControlOperatorAlarm)
				{
					fControlOperatorAlarm = Resolve(ControlOperatorAlarmFullTypeName);
				}
				return fControlOperatorAlarm;
			}
		}

		public static bool IsControlOperatorAlarm(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlOperatorAlarm)
			{
				return type2Check.FullName == ControlOperatorAlarmFullTypeName;
			}
			return fControlOperatorAlarm == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlTrendRulerBlock.
		/// </summary>
		public static Type ControlTrendRulerBlock
		{
			get
			{
				if (null == fControlTrendRulerBlock)
				{
					fControlTrendRulerBlock = Resolve(ControlTrendRulerBlockFullTypeName);
				}
				return fControlTrendRulerBlock;
			}
		}

		public static bool IsControlTrendRulerBlock(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlTrendRulerBlock)
			{
				return type2Check.FullName == ControlTrendRulerBlockFullTypeName;
			}
			return fControlTrendRulerBlock == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControlUserArchiveBlock.
		/// </summary>
		public static Type ControlUserArchiveBlock
		{
			get
			{
				if (null == fControlUserArchiveBlock)
				{
					fControlUserArchiveBlock = Resolve(ControlUserArchiveBlockFullTypeName);
				}
				return fControlUserArchiveBlock;
			}
		}

		public static bool IsControlUserArchiveBlock(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControlUserArchiveBlock)
			{
				return type2Check.FullName == ControlUserArchiveBlockFullTypeName;
			}
			return fControlUserArchiveBlock == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AnalogAlarmLimit.
		/// </summary>
		public static Type AnalogAlarmLimit
		{
			get
			{
				if (null == fAnalogAlarmLimit)
				{
					fAnalogAlarmLimit = Resolve(AnalogAlarmLimitFullTypeName);
				}
				return fAnalogAlarmLimit;
			}
		}

		public static bool IsAnalogAlarmLimit(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAnalogAlarmLimit)
			{
				return type2Check.FullName == AnalogAlarmLimitFullTypeName;
			}
			return fAnalogAlarmLimit == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AnalogAlarm.
		/// </summary>
		public static Type AnalogAlarm
		{
			get
			{
				if (null == fAnalogAlarm)
				{
					fAnalogAlarm = Resolve(AnalogAlarmFullTypeName);
				}
				return fAnalogAlarm;
			}
		}

		public static bool IsAnalogAlarm(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAnalogAlarm)
			{
				return type2Check.FullName == AnalogAlarmFullTypeName;
			}
			return fAnalogAlarm == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ControllerAlarm.
		/// </summary>
		public static Type ControllerAlarm
		{
			get
			{
				if (null == fControllerAlarm)
				{
					fControllerAlarm = Resolve(ControllerAlarmFullTypeName);
				}
				return fControllerAlarm;
			}
		}

		public static bool IsControllerAlarm(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fControllerAlarm)
			{
				return type2Check.FullName == ControllerAlarmFullTypeName;
			}
			return fControllerAlarm == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type UserEvent.
		/// </summary>
		public static Type UserEvent
		{
			get
			{
				if (null == fUserEvent)
				{
					fUserEvent = Resolve(UserEventFullTypeName);
				}
				return fUserEvent;
			}
		}

		public static bool IsUserEvent(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fUserEvent)
			{
				return type2Check.FullName == UserEventFullTypeName;
			}
			return fUserEvent == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type DiscreteAlarm.
		/// </summary>
		public static Type DiscreteAlarm
		{
			get
			{
				if (null == fDiscreteAlarm)
				{
					fDiscreteAlarm = Resolve(DiscreteAlarmFullTypeName);
				}
				return fDiscreteAlarm;
			}
		}

		public static bool IsDiscreteAlarm(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fDiscreteAlarm)
			{
				return type2Check.FullName == DiscreteAlarmFullTypeName;
			}
			return fDiscreteAlarm == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type SystemEvent.
		/// </summary>
		public static Type SystemEvent
		{
			get
			{
				if (null == fSystemEvent)
				{
					fSystemEvent = Resolve(SystemEventFullTypeName);
				}
				return fSystemEvent;
			}
		}

		public static bool IsSystemEvent(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fSystemEvent)
			{
				return type2Check.FullName == SystemEventFullTypeName;
			}
			return fSystemEvent == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AlarmClass.
		/// </summary>
		public static Type AlarmClass
		{
			get
			{
				if (null == fAlarmClass)
				{
					fAlarmClass = Resolve(AlarmClassFullTypeName);
				}
				return fAlarmClass;
			}
		}

		public static bool IsAlarmClass(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAlarmClass)
			{
				return type2Check.FullName == AlarmClassFullTypeName;
			}
			return fAlarmClass == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AlarmSettings.
		/// </summary>
		public static Type AlarmSettings
		{
			get
			{
				if (null == fAlarmSettings)
				{
					fAlarmSettings = Resolve(AlarmSettingsFullTypeName);
				}
				return fAlarmSettings;
			}
		}

		public static bool IsAlarmSettings(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAlarmSettings)
			{
				return type2Check.FullName == AlarmSettingsFullTypeName;
			}
			return fAlarmSettings == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AlarmGroup.
		/// </summary>
		public static Type AlarmGroup
		{
			get
			{
				if (null == fAlarmGroup)
				{
					fAlarmGroup = Resolve(AlarmGroupFullTypeName);
				}
				return fAlarmGroup;
			}
		}

		public static bool IsAlarmGroup(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAlarmGroup)
			{
				return type2Check.FullName == AlarmGroupFullTypeName;
			}
			return fAlarmGroup == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AlarmTextBlock.
		/// </summary>
		public static Type AlarmTextBlock
		{
			get
			{
				if (null == fAlarmTextBlock)
				{
					fAlarmTextBlock = Resolve(AlarmTextBlockFullTypeName);
				}
				return fAlarmTextBlock;
			}
		}

		public static bool IsAlarmTextBlock(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAlarmTextBlock)
			{
				return type2Check.FullName == AlarmTextBlockFullTypeName;
			}
			return fAlarmTextBlock == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Connection.
		/// </summary>
		public static Type Connection
		{
			get
			{
				if (null == fConnection)
				{
					fConnection = Resolve(ConnectionFullTypeName);
				}
				return fConnection;
			}
		}

		public static bool IsConnection(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fConnection)
			{
				return type2Check.FullName == ConnectionFullTypeName;
			}
			return fConnection == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ASAddress.
		/// </summary>
		public static Type ASAddress
		{
			get
			{
				if (null == fASAddress)
				{
					fASAddress = Resolve(ASAddressFullTypeName);
				}
				return fASAddress;
			}
		}

		public static bool IsASAddress(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fASAddress)
			{
				return type2Check.FullName == ASAddressFullTypeName;
			}
			return fASAddress == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AreaPointer.
		/// </summary>
		public static Type AreaPointer
		{
			get
			{
				if (null == fAreaPointer)
				{
					fAreaPointer = Resolve(AreaPointerFullTypeName);
				}
				return fAreaPointer;
			}
		}

		public static bool IsAreaPointer(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAreaPointer)
			{
				return type2Check.FullName == AreaPointerFullTypeName;
			}
			return fAreaPointer == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type CrossRefObject.
		/// </summary>
		public static Type CrossRefObject
		{
			get
			{
				if (null == fCrossRefObject)
				{
					fCrossRefObject = Resolve(CrossRefObjectFullTypeName);
				}
				return fCrossRefObject;
			}
		}


		public static bool IsCrossRefObject(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCrossRefObject)
			{
				return type2Check.FullName == CrossRefObjectFullTypeName;
			}
			return fCrossRefObject == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type VersionStoreObject.
		/// </summary>
		public static Type VersionStoreObject
		{
			get
			{
				if (null == fVersionStoreObject)
				{
					fVersionStoreObject = Resolve(VersionStoreObjectFullTypeName);
				}
				return fVersionStoreObject;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type VersionStoreManager.
		/// </summary>
		public static Type VersionStoreManager
		{
			get
			{
				if (null == fVersionStoreManager)
				{
					fVersionStoreManager = Resolve(VersionStoreManagerFullTypeName);
				}
				return fVersionStoreManager;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type LogFileItemObject.
		/// </summary>
		public static Type LogFileItemObject
		{
			get
			{
				if (null == fLogFileItemObject)
				{
					fLogFileItemObject = Resolve(LogFileItemObjectFullTypeName);
				}
				return fLogFileItemObject;
			}
		}

		public static bool IsLogFileItemObject(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fLogFileItemObject)
			{
				return type2Check.FullName == LogFileItemObjectFullTypeName;
			}
			return fLogFileItemObject == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TextLanguage.
		/// </summary>
		public static Type TextLanguage
		{
			get
			{
				if (null == fTextLanguage)
				{
					fTextLanguage = Resolve(TextLanguageFullTypeName);
				}
				return fTextLanguage;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextLanguageSettings.
		/// </summary>
		public static Type TextLanguageSettings
		{
			get
			{
				if (null == fTextLanguageSettings)
				{
					fTextLanguageSettings = Resolve(TextLanguageSettingsFullTypeName);
				}
				return fTextLanguageSettings;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextHmiUiLanguage.
		/// </summary>
		public static Type TextHmiUiLanguage
		{
			get
			{
				if (fTextHmiUiLanguage == null)
				{
					fTextHmiUiLanguage = Resolve(TextHmiUiLanguageFullTypeName);
				}
				return fTextHmiUiLanguage;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextHmiUiLanguageSettings.
		/// </summary>
		public static Type TextHmiUiLanguageSettings
		{
			get
			{
				if (fTextHmiUiLanguageSettings == null)
				{
					fTextHmiUiLanguageSettings = Resolve(TextHmiUiLanguageSettingsFullTypeName);
				}
				return fTextHmiUiLanguageSettings;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextFont.
		/// </summary>
		public static Type TextFont
		{
			get
			{
				if (null == fTextFont)
				{
					fTextFont = Resolve(TextFontFullTypeName);
				}
				return fTextFont;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextObject.
		/// </summary>
		public static Type TextObject
		{
			get
			{
				if (null == fTextObject)
				{
					fTextObject = Resolve(TextObjectFullTypeName);
				}
				return fTextObject;
			}
		}

		public static bool IsTextObject(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTextObject)
			{
				return type2Check.FullName == TextObjectFullTypeName;
			}
			return fTextObject == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TextList.
		/// </summary>
		public static Type TextList
		{
			get
			{
				if (null == fTextList)
				{
					fTextList = Resolve(TextListFullTypeName);
				}
				return fTextList;
			}
		}

		public static bool IsTextList(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTextList)
			{
				return type2Check.FullName == TextListFullTypeName;
			}
			return fTextList == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TextListEntry.
		/// </summary>
		public static Type TextListEntry
		{
			get
			{
				if (null == fTextListEntry)
				{
					fTextListEntry = Resolve(TextListEntryFullTypeName);
				}
				return fTextListEntry;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type GraphicList.
		/// </summary>
		public static Type GraphicList
		{
			get
			{
				if (null == fGraphicList)
				{
					fGraphicList = Resolve(GraphicListFullTypeName);
				}
				return fGraphicList;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type GraphicListEntry.
		/// </summary>
		public static Type GraphicListEntry
		{
			get
			{
				if (null == fGraphicListEntry)
				{
					fGraphicListEntry = Resolve(GraphicListEntryFullTypeName);
				}
				return fGraphicListEntry;
			}
		}

		public static bool IsGraphicList(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fGraphicList)
			{
				return type2Check.FullName == GraphicListFullTypeName;
			}
			return fGraphicList == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ImageList.
		/// </summary>
		public static Type ImageList
		{
			get
			{
				if (null == fImageList)
				{
					fImageList = Resolve(ImageListFullTypeName);
				}
				return fImageList;
			}
		}

		public static bool IsImageList(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fImageList)
			{
				return type2Check.FullName == ImageListFullTypeName;
			}
			return fImageList == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TextImageRange.
		/// </summary>
		public static Type TextImageRange
		{
			get
			{
				if (null == fTextImageRange)
				{
					fTextImageRange = Resolve(TextImageRangeFullTypeName);
				}
				return fTextImageRange;
			}
		}

		public static bool IsTextImageRange(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fTextImageRange)
			{
				return type2Check.FullName == TextImageRangeFullTypeName;
			}
			return fTextImageRange == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type StructureType.
		/// </summary>
		public static Type StructureType
		{
			get
			{
				if (null == fStructureType)
				{
					fStructureType = Resolve(StructureTypeFullTypeName);
				}
				return fStructureType;
			}
		}

		public static bool IsStructureType(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fStructureType)
			{
				return type2Check.FullName == StructureTypeFullTypeName;
			}
			return fStructureType == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type StructureTypeMember.
		/// </summary>
		public static Type StructureTypeMember
		{
			get
			{
				if (null == fStructureTypeMember)
				{
					fStructureTypeMember = Resolve(StructureTypeMemberFullTypeName);
				}
				return fStructureTypeMember;
			}
		}

		public static bool IsStructureTypeMember(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fStructureTypeMember)
			{
				return type2Check.FullName == StructureTypeMemberFullTypeName;
			}
			return fStructureTypeMember == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiTagTable.
		/// </summary>
		public static Type HmiTagTable
		{
			get
			{
				if (null == fHmiTagTable)
				{
					fHmiTagTable = Resolve(HmiTagTableFullTypeName);
				}
				return fHmiTagTable;
			}
		}

		public static bool IsHmiTagTable(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiTagTable)
			{
				return type2Check.FullName == HmiTagTableFullTypeName;
			}
			return fHmiTagTable == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiTagSettings.
		/// </summary>
		public static Type HmiTagSettings
		{
			get
			{
				if (fHmiTagSettings == null)
				{
					fHmiTagSettings = Resolve(HmiTagSettingsFullTypeName);
				}
				return fHmiTagSettings;
			}
		}

		public static bool IsHmiTagSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiTagSettings == null)
			{
				return type2Check.FullName == HmiTagSettingsFullTypeName;
			}
			return fHmiTagSettings == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiMobileSettings.
		/// </summary>
		public static Type HmiMobileSettings
		{
			get
			{
				if (fHmiMobileSettings == null)
				{
					fHmiMobileSettings = Resolve(HmiMobileSettingsFullTypeName);
				}
				return fHmiMobileSettings;
			}
		}

		public static bool IsHmiMobileSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiMobileSettings == null)
			{
				return type2Check.FullName == HmiMobileSettingsFullTypeName;
			}
			return fHmiMobileSettings == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiRuntimeSettings.
		/// </summary>
		public static Type HmiRuntimeSettings
		{
			get
			{
				if (fHmiRuntimeSettings == null)
				{
					fHmiRuntimeSettings = Resolve(HmiRuntimeSettingsFullTypeName);
				}
				return fHmiRuntimeSettings;
			}
		}

		public static bool IsHmiRuntimeSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiRuntimeSettings == null)
			{
				return type2Check.FullName == HmiRuntimeSettingsFullTypeName;
			}
			return fHmiRuntimeSettings == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiUdtVersion.
		/// </summary>
		public static Type HmiUdtVersion
		{
			get
			{
				if (null == fHmiUdtVersion)
				{
					fHmiUdtVersion = Resolve(HmiUdtVersionFullTypeName);
				}
				return fHmiUdtVersion;
			}
		}

		public static bool IsHmiUdtVersion(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiUdtVersion)
			{
				return type2Check.FullName == HmiUdtVersionFullTypeName;
			}
			return fHmiUdtVersion == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStructureItem.
		/// </summary>
		public static Type HmiStructureItem
		{
			get
			{
				if (null == fHmiStructureItem)
				{
					fHmiStructureItem = Resolve(HmiStructureItemFullTypeName);
				}
				return fHmiStructureItem;
			}
		}

		public static bool IsHmiStructureItem(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiStructureItem)
			{
				return type2Check.FullName == HmiStructureItemFullTypeName;
			}
			return fHmiStructureItem == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type PlcStructureItem.
		/// </summary>
		public static Type PlcStructureItem
		{
			// Uses the same name string as HmiStructureItem but a separate field, so both getters
			// end up with the type that Resolve returns for that one name.
			get
			{
				if (s_PlcStructureItem == null)
				{
					s_PlcStructureItem = Resolve(PlcStructureItemFullTypeName);
				}
				return s_PlcStructureItem;
			}
		}

		public static Type ILScriptSimple
		{
			// The ?? form behaves the same as the null-check getters. A null result is re-resolved
			// on each read.
			get { return s_ILScriptSimple ?? (s_ILScriptSimple = Resolve(HmiILScriptSimpleFullName)); }
		}

		public static Type ILScriptLocal
		{
			get { return s_ILScriptLocal ?? (s_ILScriptLocal = Resolve(HmiILScriptLocalFullName)); }
		}

		public static Type ILScriptModule
		{
			get { return s_ILScriptModule ?? (s_ILScriptModule = Resolve(HmiILScriptModuleFullName)); }
		}

		public static Type ILScriptGlobalModule
		{
			get { return s_ILScriptGlobalModule ?? (s_ILScriptGlobalModule = Resolve(HmiILScriptGlobalModuleFullName)); }
		}

		public static Type ILScriptGlobalSectionSimple
		{
			get
			{
				return s_ILScriptGlobalSectionSimple ??
				       (s_ILScriptGlobalSectionSimple = Resolve(HmiILScriptGlobalSectionSimpleFullName));
			}
		}

		public static Type ILScriptGlobalSection
		{
			get
			{
				return s_ILScriptGlobalSection ??
				       (s_ILScriptGlobalSection = Resolve(HmiILScriptGlobalSectionFullName));
			}
		}

		public static Type ILScriptGlobal
		{
			get { return s_ILScriptGlobal ?? (s_ILScriptGlobal = Resolve(HmiILScriptGlobalFullName)); }
		}

		public static Type ILScriptModuleContainer
		{
			get
			{
				return s_ILScriptModuleContainer ??
				       (s_ILScriptModuleContainer = Resolve(HmiILScriptModuleContainerFullName));
			}
		}

		public static Type ILFunctionList
		{
			get { return s_ILFunctionList ?? (s_ILFunctionList = Resolve(ILFunctionListFullTypeName)); }
		}

		public static Type ILFunctionListLocal
		{
			get { return s_ILFunctionListLocal ?? (s_ILFunctionListLocal = Resolve(ILFunctionListLocalFullTypeName)); }
		}

		public static Type ILFunctionListModule
		{
			get
			{
				return s_ILFunctionListModule ?? (s_ILFunctionListModule = Resolve(ILFunctionListModuleFullTypeName));
			}
		}

		public static Type ILSystemFunction
		{
			get { return s_ILSystemFunction ?? (s_ILSystemFunction = Resolve(ILSystemFunctionFullTypeName)); }
		}

		public static bool IsPlcStructureItem(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (s_PlcStructureItem == null)
			{
				return type2Check.FullName == PlcStructureItemFullTypeName;
			}
			return s_PlcStructureItem == type2Check;
		}

        /// <summary>
        /// Gets the full qualified name of the type PlcStructureRoot.
        /// </summary>
        public static Type PlcStructureRoot
        {
            get
            {
                if (s_PlcStructureRoot == null)
                {
                    s_PlcStructureRoot = Resolve(PlcStructureRootFullTypeName);
                }
                return s_PlcStructureRoot;
            }
        }

        public static bool IsPlcStructureRoot(Type type2Check)
        {
            if (type2Check == null)
            {
                return false;
            }
            if (s_PlcStructureRoot == null)
            {
                return type2Check.FullName == PlcStructureRootFullTypeName;
            }
            return s_PlcStructureRoot == type2Check;
        }
        
		/// <summary>
		/// Gets the full qualified name of the type HmiMultiplexEntry.
		/// </summary>
		public static Type MultiplexEntry
		{
			get
			{
				if (null == fMultiplexEntry)
				{
					fMultiplexEntry = Resolve(MultiplexEntryFullTypeName);
				}
				return fMultiplexEntry;
			}
		}

		public static bool IsMultiplexEntry(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fMultiplexEntry)
			{
				return type2Check.FullName == MultiplexEntryFullTypeName;
			}
			return fMultiplexEntry == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenModuleTag.
		/// </summary>
		public static Type ScreenModuleTag
		{
			get
			{
				if (null == fScreenModuleTag)
				{
					fScreenModuleTag = Resolve(ScreenModuleTagFullTypeName);
				}
				return fScreenModuleTag;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenModuleEditor.
		/// </summary>
		public static Type ScreenModuleEditor
		{
			get
			{
				if (null == fScreenModuleEditor)
				{
					fScreenModuleEditor = Resolve(ScreenModuleEditorFullTypeName);
				}
				return fScreenModuleEditor;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenModuleView.
		/// </summary>
		public static Type ScreenModuleView
		{
			get
			{
				if (null == fScreenModuleView)
				{
					fScreenModuleView = Resolve(ScreenModuleViewFullTypeName);
				}
				return fScreenModuleView;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type ScreenModuleVersion.
		/// </summary>
		public static Type ScreenModuleVersion
		{
			get
			{
				if (null == fScreenModuleVersion)
				{
					fScreenModuleVersion = Resolve(ScreenModuleVersionFullTypeName);
				}
				return fScreenModuleVersion;
			}
		}

		public static bool IsScreenModuleVersion(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fScreenModuleVersion)
			{
				return type2Check.FullName == ScreenModuleVersionFullTypeName;
			}
			return fScreenModuleVersion == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiScreenModuleView.
		/// </summary>
		public static Type HmiScreenModuleView
		{
			get
			{
				if (null == fHmiScreenModuleView)
				{
					fHmiScreenModuleView = Resolve(HmiScreenModuleViewFullTypeName);
				}
				return fHmiScreenModuleView;
			}
		}

		public static bool IsHmiScreenModuleView(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fHmiScreenModuleView)
			{
				return type2Check.FullName == HmiScreenModuleViewFullTypeName;
			}
			return fHmiScreenModuleView == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type PropertyInterface.
		/// </summary>
		public static Type PropertyInterface
		{
			get
			{
				if (null == fPropertyInterfaceType)
				{
					fPropertyInterfaceType = Resolve(PropertyInterfaceFullTypeName);
				}
				return fPropertyInterfaceType;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type PropertyInterfaceCategory.
		/// </summary>
		public static Type PropertyInterfaceCategory
		{
			get
			{
				if (null == fPropertyInterfaceCategoryType)
				{
					fPropertyInterfaceCategoryType = Resolve(PropertyInterfaceCategoryFullTypeName);
				}
				return fPropertyInterfaceCategoryType;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type PropertyInterfaceProperty.
		/// </summary>
		public static Type PropertyInterfaceProperty
		{
			get
			{
				if (null == fPropertyInterfacePropertyType)
				{
					fPropertyInterfacePropertyType = Resolve(PropertyInterfacePropertyFullTypeName);
				}
				return fPropertyInterfacePropertyType;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type PropertyInterfaceStructureMember.
		/// </summary>
		public static Type PropertyInterfaceStructureMember
		{
			get
			{
				if (null == fPropertyInterfaceStructureMemberType)
				{
					fPropertyInterfaceStructureMemberType = Resolve(PropertyInterfaceStructureMemberFullTypeName);
				}
				return fPropertyInterfaceStructureMemberType;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type PropertyInterfaceConnection.
		/// </summary>
		public static Type PropertyInterfaceConnection
		{
			get
			{
				if (null == fPropertyInterfaceConnectionType)
				{
					fPropertyInterfaceConnectionType = Resolve(PropertyInterfaceConnectionFullTypeName);
				}
				return fPropertyInterfaceConnectionType;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type RTGroup.
		/// </summary>
		public static Type RTGroup
		{
			get
			{
				if (null == fRTGroup)
				{
					fRTGroup = Resolve(RTGroupFullTypeName);
				}
				return fRTGroup;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type RTAuthorization.
		/// </summary>
		public static Type RTAuthorization
		{
			get
			{
				if (null == fRTAuthorization)
				{
					fRTAuthorization = Resolve(RTAuthorizationFullTypeName);
				}
				return fRTAuthorization;
			}
		}

		public static bool IsRTAuthorization(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fRTAuthorization)
			{
				return type2Check.FullName == RTAuthorizationFullTypeName;
			}
			return fRTAuthorization == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type RTUser.
		/// </summary>
		public static Type RTUser
		{
			get
			{
				if (null == fRTUser)
				{
					fRTUser = Resolve(RTUserFullTypeName);
				}
				return fRTUser;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type ObjectRTSecurity.
		/// </summary>
		public static Type ObjectRTSecurity
		{
			get
			{
				if (null == fObjectRTSecurity)
				{
					fObjectRTSecurity = Resolve(ObjectRTSecurityFullTypeName);
				}
				return fObjectRTSecurity;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type RTAdminSettings.
		/// </summary>
		public static Type RTAdminSettings
		{
			get
			{
				if (null == fRTAdminSettings)
				{
					fRTAdminSettings = Resolve(RTAdminSettingsFullTypeName);
				}
				return fRTAdminSettings;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type RTHmiRTDeviceTagAssignment.
		/// </summary>
		public static Type RTHmiRTDeviceTagAssignment
		{
			get
			{
				if (null == fRTHmiRTDeviceTagAssignment)
				{
					fRTHmiRTDeviceTagAssignment = Resolve(RTHmiRTDeviceTagAssignmentFullTypeName);
				}
				return fRTHmiRTDeviceTagAssignment;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type Job.
		/// </summary>
		public static Type Job
		{
			get
			{
				if (null == fJob)
				{
					fJob = Resolve(JobFullTypeName);
				}
				return fJob;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type Task.
		/// </summary>
		public static Type Task
		{
			get
			{
				if (null == fTask)
				{
					fTask = Resolve(TaskFullTypeName);
				}
				return fTask;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type Cycle.
		/// </summary>
		public static Type Cycle
		{
			get
			{
				if (null == fCycle)
				{
					fCycle = Resolve(CycleFullTypeName);
				}
				return fCycle;
			}
		}

		public static bool IsCycle(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCycle)
			{
				return type2Check.FullName == CycleFullTypeName;
			}
			return fCycle == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type Image.
		/// </summary>
		public static Type Image
		{
			get
			{
				if (null == fImage)
				{
					fImage = Resolve(ImageFullTypeName);
				}
				return fImage;
			}
		}

		public static bool IsImage(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fImage)
			{
				return type2Check.FullName == ImageFullTypeName;
			}
			return fImage == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type InternalImage.
		/// </summary>
		public static Type InternalImage
		{
			get
			{
				if (null == fInternalImage)
				{
					fInternalImage = Resolve(InternalImageFullTypeName);
				}
				return fInternalImage;
			}
		}

		public static bool IsInternalImage(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fInternalImage)
			{
				return type2Check.FullName == InternalImageFullTypeName;
			}
			return fInternalImage == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type SettingsEditor.
		/// </summary>
		public static Type SettingsEditor
		{
			get
			{
				if (null == fSettingsEditor)
				{
					fSettingsEditor = Resolve(SettingsEditorFullTypeName);
				}
				return fSettingsEditor;
			}
		}

		public static bool IsSettingsEditor(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fSettingsEditor)
			{
				return type2Check.FullName == SettingsEditorFullTypeName;
			}
			return fSettingsEditor == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type FontItem.
		/// </summary>
		public static Type FontItem
		{
			get
			{
				if (null == fFontItem)
				{
					fFontItem = Resolve(FontItemFullTypeName);
				}
				return fFontItem;
			}
		}

		public static bool IsFontItem(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fFontItem)
			{
				return type2Check.FullName == FontItemFullTypeName;
			}
			return fFontItem == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type DataLog.
		/// </summary>
		public static Type DataLog
		{
			get
			{
				if (null == fDataLog)
				{
					fDataLog = Resolve(DataLogFullTypeName);
				}
				return fDataLog;
			}
		}

		public static bool IsDataLog(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fDataLog)
			{
				return type2Check.FullName == DataLogFullTypeName;
			}
			return fDataLog == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AlarmLog.
		/// </summary>
		public static Type AlarmLog
		{
			get
			{
				if (null == fAlarmLog)
				{
					fAlarmLog = Resolve(AlarmLogFullTypeName);
				}
				return fAlarmLog;
			}
		}

		public static bool IsAlarmLog(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fAlarmLog)
			{
				return type2Check.FullName == AlarmLogFullTypeName;
			}
			return fAlarmLog == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type LoggingSetting.
		/// </summary>
		public static Type LoggingSetting
		{
			get
			{
				if (null == fLoggingSetting)
				{
					fLoggingSetting = Resolve(LoggingSettingFullTypeName);
				}
				return fLoggingSetting;
			}
		}

		public static bool IsLoggingSetting(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fLoggingSetting)
			{
				return type2Check.FullName == LoggingSettingFullTypeName;
			}
			return fLoggingSetting == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type AuditTrailLog.
		/// </summary>
		public static Type AuditTrailLog
		{
			get
			{
				if (null == fAuditTrailLog)
				{
					fAuditTrailLog = Resolve(AuditTrailLogFullTypeName);
				}
				return fAuditTrailLog;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type DataLoggingTag.
		/// </summary>
		public static Type DataLoggingTag
		{
			get
			{
				if (null == fDataLoggingTag)
				{
					fDataLoggingTag = Resolve(DataLoggingTagFullTypeName);
				}
				return fDataLoggingTag;
			}
		}

		public static bool IsDataLoggingTag(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fDataLoggingTag)
			{
				return type2Check.FullName == DataLoggingTagFullTypeName;
			}
			return fDataLoggingTag == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type CompressedDataLog.
		/// </summary>
		public static Type CompressedDataLog
		{
			get
			{
				if (null == fCompressedDataLog)
				{
					fCompressedDataLog = Resolve(CompressedDataLogFullTypeName);
				}
				return fCompressedDataLog;
			}
		}

		public static bool IsCompressedDataLog(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCompressedDataLog)
			{
				return type2Check.FullName == CompressedDataLogFullTypeName;
			}
			return fCompressedDataLog == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type CompressedDataLoggingTag.
		/// </summary>
		public static Type CompressedDataLoggingTag
		{
			get
			{
				if (null == fCompressedDataLoggingTag)
				{
					fCompressedDataLoggingTag = Resolve(CompressedDataLoggingTagFullTypeName);
				}
				return fCompressedDataLoggingTag;
			}
		}

		public static bool IsCompressedDataLoggingTag(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fCompressedDataLoggingTag)
			{
				return type2Check.FullName == CompressedDataLoggingTagFullTypeName;
			}
			return fCompressedDataLoggingTag == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type TextUserDictionary.
		/// </summary>
		public static Type TextUserDictionary
		{
			get
			{
				if (null == fUserDictionary)
				{
					fUserDictionary = Resolve(TextUserDictionFullTypeName);
				}
				return fUserDictionary;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextSystemDictionary.
		/// </summary>
		public static Type TextSystemDictionary
		{
			get
			{
				if (null == fSystemDictionary)
				{
					fSystemDictionary = Resolve(TextSystemDictionaryFullTypeName);
				}
				return fSystemDictionary;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type TextFontList.
		/// </summary>
		public static Type TextFontList
		{
			get
			{
				if (null == fTextFontList)
				{
					fTextFontList = Resolve(TextFontListFullTypeName);
				}
				return fTextFontList;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type OnlineLanguage.
		/// </summary>
		public static Type OnlineLanguage
		{
			get
			{
				if (null == fOnlineLanguage)
				{
					fOnlineLanguage = Resolve(OnlineLanguageFullTypeName);
				}
				return fOnlineLanguage;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiLanguageAndFontSettings.
		/// </summary>
		public static Type HmiLanguageAndFontSettings
		{
			get
			{
				if (fHmiLanguageAndFontSettings == null)
				{
					fHmiLanguageAndFontSettings = Resolve(HmiLanguageAndFontSettingsFullTypeName);
				}
				return fHmiLanguageAndFontSettings;
			}
		}

		public static bool IsHmiLanguageAndFontSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiLanguageAndFontSettings == null)
			{
				return type2Check.FullName == HmiLanguageAndFontSettingsFullTypeName;
			}
			return fHmiLanguageAndFontSettings == type2Check;
		}
        
		/// <summary>
		/// Gets the full qualified name of the type HmiGraphXSettings.
		/// </summary>
		public static Type HmiGraphXSettings
		{
			get
			{
				if (fHmiGraphXSettings == null)
				{
					fHmiGraphXSettings = Resolve(HmiGraphXSettingsFullTypeName);
				}
				return fHmiGraphXSettings;
			}
		}

		public static bool IsHmiGraphXSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiGraphXSettings == null)
			{
				return type2Check.FullName == HmiGraphXSettingsFullTypeName;
			}
			return fHmiGraphXSettings == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiStyleAndThemeSettings.
		/// </summary>
		public static Type HmiStyleAndThemeSettings
		{
			get
			{
				if (fHmiStyleAndThemeSettings == null)
				{
					fHmiStyleAndThemeSettings = Resolve(HmiStyleAndThemeSettingsFullTypeName);
				}
				return fHmiStyleAndThemeSettings;
			}
		}

		public static bool IsHmiStyleAndThemeSettings(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiStyleAndThemeSettings == null)
			{
				return type2Check.FullName == HmiStyleAndThemeSettingsFullTypeName;
			}
			return fHmiStyleAndThemeSettings == type2Check;
		}
        
		/// <summary>
		/// Gets the full qualified name of the type HmiZone.
		/// </summary>
		public static Type HmiZone
		{
			get
			{
				if (null == fHmiZone)
				{
					fHmiZone = Resolve(ZoneFullTypeName);
				}
				return fHmiZone;
			}
		}

		public static Type HmiEffectiveRange
		{
			get
			{
				if (null == fHmiEffectiveRange)
				{
					fHmiEffectiveRange = Resolve(EffectiveRangeFullTypeName);
				}
				return fHmiEffectiveRange;
			}
		}

		public static Type HmiIWLANConnector
		{
			get
			{
				if (null == fHmiIWLANConnector)
				{
					fHmiIWLANConnector = Resolve(IWLANConnectorFullTypeName);
				}
				return fHmiIWLANConnector;
			}
		}

		public static Type HmiBoxBasedZone
		{
			get
			{
				if (null == fHmiBoxBasedZone)
				{
					fHmiBoxBasedZone = Resolve(BoxBasedZoneFullTypeName);
				}
				return fHmiBoxBasedZone;
			}
		}


		/// <summary>
		/// Gets the full qualified name of the type DeviceLanguageFontSetting.
		/// </summary>
		public static Type DeviceLanguageFontSetting
		{
			get
			{
				if (null == fDeviceLanguageFontSetting)
				{
					fDeviceLanguageFontSetting = Resolve(DeviceLanguageFontSettingFullTypeName);
				}
				return fDeviceLanguageFontSetting;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiPlant.
		/// </summary>
		public static Type S7HmiPlant
		{
			get
			{
				if (null == fS7HmiPlant)
				{
					fS7HmiPlant = Resolve(S7HmiPlantFullTypeName);
				}
				return fS7HmiPlant;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiProject.
		/// </summary>
		public static Type S7HmiProject
		{
			get
			{
				if (null == fS7HmiProject)
				{
					fS7HmiProject = Resolve(S7HmiProjectFullTypeName);
				}
				return fS7HmiProject;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiStation.
		/// </summary>
		public static Type S7HmiStation
		{
			get
			{
				if (null == fS7HmiStation)
				{
					fS7HmiStation = Resolve(S7HmiStationFullTypeName);
				}
				return fS7HmiStation;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiNode.
		/// </summary>
		public static Type S7HmiNode
		{
			get
			{
				if (null == fS7HmiNode)
				{
					fS7HmiNode = Resolve(S7HmiNodeFullTypeName);
				}
				return fS7HmiNode;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiPartner.
		/// </summary>
		public static Type S7HmiPartner
		{
			get
			{
				if (null == fS7HmiPartner)
				{
					fS7HmiPartner = Resolve(S7HmiPartnerFullTypeName);
				}
				return fS7HmiPartner;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiDevice.
		/// </summary>
		public static Type S7HmiDevice
		{
			get
			{
				if (null == fS7HmiDevice)
				{
					fS7HmiDevice = Resolve(S7HmiDeviceFullTypeName);
				}
				return fS7HmiDevice;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiConnection.
		/// </summary>
		public static Type S7HmiConnection
		{
			get
			{
				if (null == fS7HmiConnection)
				{
					fS7HmiConnection = Resolve(S7HmiConnectionFullTypeName);
				}
				return fS7HmiConnection;
			}
		}

		public static bool IsS7HmiConnection(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fS7HmiConnection)
			{
				return type2Check.FullName == S7HmiConnectionFullTypeName;
			}
			return fS7HmiConnection == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiSubnet.
		/// </summary>
		public static Type S7HmiSubnet
		{
			get
			{
				if (null == fS7HmiSubnet)
				{
					fS7HmiSubnet = Resolve(S7HmiSubnetFullTypeName);
				}
				return fS7HmiSubnet;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiAlarmSMsg.
		/// </summary>
		public static Type S7HmiAlarmSMsg
		{
			get
			{
				if (null == fS7HmiAlarmSMsg)
				{
					fS7HmiAlarmSMsg = Resolve(S7HmiAlarmSMsgFullTypeName);
				}
				return fS7HmiAlarmSMsg;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiProxy.
		/// </summary>
		public static Type S7HmiProxy
		{
			get
			{
				if (null == fS7HmiProxy)
				{
					fS7HmiProxy = Resolve(S7HmiProxyFullTypeName);
				}
				return fS7HmiProxy;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type S7HmiTL.
		/// </summary>
		public static Type S7HmiTL
		{
			get
			{
				if (null == fS7HmiTL)
				{
					fS7HmiTL = Resolve(S7HmiTLFullTypeName);
				}
				return fS7HmiTL;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type EventScript.
		/// </summary>
		public static Type EventScript
		{
			get
			{
				if (null == fEventScript)
				{
					fEventScript = Resolve(EventScriptFullTypeName);
				}
				return fEventScript;
			}
		}

		/// <summary>
		/// Gets the full qualified name of the type MenusAndToolbars.
		/// </summary>
		public static Type MenusAndToolbars
		{
			get
			{
				if (null == fMenusAndToolbars)
				{
					fMenusAndToolbars = Resolve(MenusAndToolbarsFullTypeName);
				}
				return fMenusAndToolbars;
			}
		}

		public static bool IsMenusAndToolbars(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fMenusAndToolbars)
			{
				return type2Check.FullName == MenusAndToolbarsFullTypeName;
			}
			return fMenusAndToolbars == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type MTBMenu.
		/// </summary>
		public static Type MTBMenu
		{
			get
			{
				if (null == fMTBMenu)
				{
					fMTBMenu = Resolve(MTBMenuFullTypeName);
				}
				return fMTBMenu;
			}
		}

		public static bool IsMTBMenu(Type type2Check)
		{
			if (null == type2Check)
			{
				return false;
			}
			if (null == fMTBMenu)
			{
				return type2Check.FullName == MTBMenuFullTypeName;
			}
			return fMTBMenu == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type MTBMenuItem.
		/// </summary>
		public static Type MTBMenuItem
		{
			get
			{
				if (fMTBMenuItem == null)
				{
					fMTBMenuItem = Resolve(MTBMenuItemFullTypeName);
				}
				return fMTBMenuItem;
			}
		}

		public static bool IsMTBMenuItem(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fMTBMenuItem == null)
			{
				return type2Check.FullName == MTBMenuItemFullTypeName;
			}
			return fMTBMenuItem == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type MTBToolbar.
		/// </summary>
		public static Type MTBToolbar
		{
			get
			{
				if (fMTBToolbar == null)
				{
					fMTBToolbar = Resolve(MTBToolbarFullTypeName);
				}
				return fMTBToolbar;
			}
		}

		public static bool IsMTBToolbar(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fMTBToolbar == null)
			{
				return type2Check.FullName == MTBToolbarFullTypeName;
			}
			return fMTBToolbar == type2Check;
		}

		/// <summary>
		/// Gets the full qualified name of the type MTBToolbarItem.
		/// </summary>
		public static Type MTBToolbarItem
		{
			get
			{
				if (fMTBToolbarItem == null)
				{
					fMTBToolbarItem = Resolve(MTBToolbarItemFullTypeName);
				}
				return fMTBToolbarItem;
			}
		}

		public static bool IsMTBToolbarItem(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fMTBToolbarItem == null)
			{
				return type2Check.FullName == MTBToolbarItemFullTypeName;
			}
			return fMTBToolbarItem == type2Check;
		}

		#endregion

		#region UserArchive


		/// <summary>
		/// Gets the full qualified name of the type UAArchive.
		/// </summary>
		public static Type UAArchive
		{
			get
			{
				if (fUAArchive == null)
				{
					fUAArchive = Resolve(UAArchiveFullTypeName);
				}
				return fUAArchive;
			}
		}

		/// <summary>
		/// Same rule as the other checks, written with the branches the other way round: a
		/// reference match once resolved, a name match before.
		/// </summary>
		public static bool IsUAArchive(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAArchive != null)
			{
				return (type2Check == fUAArchive);
			}
			return type2Check.FullName == UAArchiveFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type UAArchiveElement.
		/// </summary>
		public static Type UAArchiveElement
		{
			get
			{
				if (fUAArchiveElement == null)
				{
					fUAArchiveElement = Resolve(UAArchiveElementFullTypeName);
				}
				return fUAArchiveElement;
			}
		}

		public static bool IsUAArchiveElement(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAArchiveElement != null)
			{
				return (type2Check == fUAArchiveElement);
			}
			return type2Check.FullName == UAArchiveElementFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type UAArchiveRecord.
		/// </summary>
		public static Type UAArchiveRecord
		{
			get
			{
				if (fUAArchiveRecord == null)
				{
					fUAArchiveRecord = Resolve(UAArchiveRecordFullTypeName);
				}
				return fUAArchiveRecord;
			}
		}

		public static bool IsUAArchiveRecord(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAArchiveRecord != null)
			{
				return (type2Check == fUAArchiveRecord);
			}
			return type2Check.FullName == UAArchiveRecordFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type UAView.
		/// </summary>
		public static Type UAView
		{
			get
			{
				if (fUAView == null)
				{
					fUAView = Resolve(UAViewFullTypeName);
				}
				return fUAView;
			}
		}

		public static bool IsUAView(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAView != null)
			{
				return (type2Check == fUAView);
			}
			return type2Check.FullName == UAViewFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type UAViewElement.
		/// </summary>
		public static Type UAViewElement
		{
			get
			{
				if (fUAViewElement == null)
				{
					fUAViewElement = Resolve(UAViewElementFullTypeName);
				}
				return fUAViewElement;
			}
		}

		public static bool IsUAViewElement(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAViewElement != null)
			{
				return (type2Check == fUAViewElement);
			}
			return type2Check.FullName == UAViewElementFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiRecipeView.
		/// </summary>
		public static Type HmiRecipeView
		{
			get
			{
				if (fHmiRecipeView == null)
				{
					fHmiRecipeView = Resolve(HmiRecipeViewFullTypeName);
				}
				return fHmiRecipeView;
			}
		}

		public static bool IsHmiRecipeView(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiRecipeView != null)
			{
				return (type2Check == fHmiRecipeView);
			}
			return type2Check.FullName == HmiRecipeViewFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type HmiRecipeViewElement.
		/// </summary>
		public static Type HmiRecipeViewElement
		{
			get
			{
				if (fHmiRecipeViewElement == null)
				{
					fHmiRecipeViewElement = Resolve(HmiRecipeViewElementFullTypeName);
				}
				return fHmiRecipeViewElement;
			}
		}

		public static bool IsHmiRecipeViewElement(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fHmiRecipeViewElement != null)
			{
				return (type2Check == fHmiRecipeViewElement);
			}
			return type2Check.FullName == HmiRecipeViewElementFullTypeName;
		}

		/// <summary>
		/// Gets the full qualified name of the type UAViewRelation.
		/// </summary>
		public static Type UAViewRelation
		{
			get
			{
				if (fUAViewRelation == null)
				{
					fUAViewRelation = Resolve(UAViewRelationFullTypeName);
				}
				return fUAViewRelation;
			}
		}

		public static bool IsUAViewRelation(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fUAViewRelation != null)
			{
				return (type2Check == fUAViewRelation);
			}
			return type2Check.FullName == UAViewRelationFullTypeName;
		}

		public static Type RecipeView
		{
			get
			{
				if (fRecipeView == null)
				{
					fRecipeView = Resolve(RecipeViewFullTypeName);
				}
				return fRecipeView;
			}
		}

		public static bool IsRecipeView(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fRecipeView != null)
			{
				return (type2Check == fRecipeView);
			}
			return type2Check.FullName == RecipeViewFullTypeName;
		}

		public static Type RecipeViewElement
		{
			get
			{
				if (fRecipeViewElement == null)
				{
					fRecipeViewElement = Resolve(RecipeViewElementFullTypeName);
				}
				return fRecipeViewElement;
			}
		}

		public static bool IsRecipeViewElement(Type type2Check)
		{
			if (type2Check == null)
			{
				return false;
			}
			if (fRecipeViewElement != null)
			{
				return (type2Check == fRecipeViewElement);
			}
			return type2Check.FullName == RecipeViewElementFullTypeName;
		}


		#endregion UserArchive

		/// <summary>
		/// Builds the shared caches once per AppDomain. The order matters. The assembly cache comes
		/// first because both KnownTypes and TypeCache are built on it. The known types are read
		/// from the file before TypeCache exists, so the first Resolve can already fall back to
		/// them.
		/// </summary>
		static TypeResolver()
		{
			s_AssemblyCache = new AssemblyCache();
			s_KnownTypes = new KnownTypes(s_AssemblyCache);

			// The known-types file is located through the application path service under the
			// "HmiDataPath" key with the name "TypeResolver".
			var filePath = AppPaths.Instance.GetFilenamePath("HmiDataPath", "TypeResolver");
			s_KnownTypes.Initialize(new KnownTypesReader(filePath));

			// The cache is created with DefaultNamespace, so partial names such as ".GraphX.Group"
			// can be expanded by FullName.
			s_Cache = new TypeCache(DefaultNamespace, s_AssemblyCache);
		}


		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private TypeResolver()
		{
		}

		/// <summary>
		/// Register the name of the given type and the assembly, the type is loaded from.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <exception cref="System.ArgumentNullException">type</exception>
		public static void RegisterType(Type type)
		{
			// Rejects null explicitly, because type.FullName would otherwise throw a less clear
			// exception.
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			// Registers the type under its full name and the assembly's display name, which
			// includes version and culture.
			s_Cache.RegisterType(type.FullName, type.Assembly.FullName);
		}

		/// <summary>
		/// Both names are passed to the cache unchanged.
		/// </summary>
		public static void RegisterType(string typeName, string assemblyName)
		{
			s_Cache.RegisterType(typeName, assemblyName);
		}

		/// <summary>
		/// Fills the types dictionary.
		/// </summary>
		/// <param name="types">The types dictionary containing typeName -> assemblyName pair.</param>
		public static void RegisterTypes(IDictionary types)
		{
			// Each entry is expected to map a type name to an assembly name.
			s_Cache.RegisterTypes(types);
		}

		/// <summary>
		/// Registers every type from the two common assemblies and from each bin file matching
		/// "Siemens.Welrator.Hmi.*.Scan.dll".
		/// </summary>
		internal static void ScanAllAssemblies()
		{
			var dlls = new List<FilePath>
						   {
							   FilePath.CreateFilePath(default(FileServiceStrategy), "Siemens.Welrator.Hmi.Common.dll"),
							   FilePath.CreateFilePath(default(FileServiceStrategy), "Siemens.Welrator.Hmi.Common.UI.dll")
						   };

			dlls.AddRange(Siemens.Automation.Basics.FileService.FileServiceFacade.FileService.GetFiles(AppPaths.Instance.BinDirectoryFilePath, "Siemens.Welrator.Hmi.*.Scan.dll"));

			foreach (var dll in dlls)
			{
				// Turns a relative path into an assembly name. Example:
				// "bin\Siemens.Simatic.Hmi.Common.dll" becomes "Siemens.Simatic.Hmi.Common".
				var assemblyName = dll.RelativePath.Replace(@"bin\", string.Empty).Replace(@".dll", string.Empty);

				Assembly assembly;
				// Files that the assembly cache cannot supply are skipped without an error.
				if (s_AssemblyCache.TryGetAssembly(assemblyName, out assembly))
				{
					var types2Check = assembly.GetTypes();

					foreach (Type type in types2Check)
					{
						// A nested type is registered under the name of the type that contains it,
						// so nested helpers map to their outer type's entry.
						RegisterType(type.ReflectedType != null ? type.ReflectedType.FullName : type.FullName, assemblyName);
					}
				}
			}
		}

		/// <summary>
		/// Clear the dictionary.
		/// </summary>
		/// <param name="types">The types.</param>
		public static void InitializeCache(IDictionary types)
		{
			// Replaces the cached entries with the given dictionary, including stored misses, so
			// names that failed before are looked up again.
			s_Cache.InitializeCache(types);
		}

		/// <summary>
		/// Get the type of the assembly containing the hmi type.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		/// <returns>The complete namespace of the hmi type.</returns>
		public static Type Resolve(string typeName)
		{
			// Locks on the class's Type object, so every resolution and every cache update from
			// Resolve runs one at a time across threads. The lazy getters above depend on this,
			// because they do not lock themselves.
			lock (typeof(TypeResolver))
			{
				// A null or empty name returns null before any cache is touched, and nothing is
				// recorded for it.
				if (String.IsNullOrEmpty(typeName))
				{
					return null;
				}

				// Runs before the cache lookup so that the cache key is always the expanded type
				// name without an assembly suffix.
				string assemblyName = SplitAssemblyAndTypeName(ref typeName);

				Type cachedType;
				// The first lookup is the session cache. It holds earlier hits and also earlier
				// misses, because a miss is stored as null.
				if (s_Cache.TryResolve(typeName, out cachedType))
				{
					return cachedType;
				}

				// The second lookup is the list loaded from the known-types file. A hit is copied
				// into the session cache so later calls stop at the first lookup.
				if (s_KnownTypes.TryResolve(typeName, out cachedType))
				{
					s_Cache.AddResolvedType(typeName, cachedType);
					return cachedType;
				}

				// The last resort searches assemblies. An empty assemblyName is passed when the
				// request carried no assembly part.
				if (s_AssemblyCache.TryResolve(assemblyName, typeName, out cachedType))
				{
					s_Cache.AddResolvedType(typeName, cachedType);
					return cachedType;
				}

				// avoid searching again for those types we couldn't resolve
				s_Cache.AddResolvedType(typeName, null);

				// Every repeated request for a name that was never found is answered from the
				// cache as null. This holds until InitializeCache replaces the contents.
				return null;
			}
		}

		/// <summary>
		/// Expands typeName in place and splits it at the first comma. Example: "A.B.Type, MyAsm"
		/// gives typeName "A.B.Type" and returns "MyAsm", with the whitespace after the comma
		/// trimmed. Without a comma the name is left whole and "" is returned.
		/// </summary>
		private static string SplitAssemblyAndTypeName(ref string typeName)
		{
			// The expansion happens before the split, so FullName sees the whole string, including
			// any assembly part.
			typeName = FullName(typeName);

			string assemblyName = "";
			// IndexOf finds the first comma, not the last. Any later commas, for example version
			// or culture fields, stay in the returned assembly part.
			int lastIndex = typeName.IndexOf(',');
			if (lastIndex >= 0)
			{
				assemblyName = typeName.Substring(lastIndex + 1).Trim();
				typeName = typeName.Substring(0, lastIndex);
			}
			return assemblyName;
		}

		/// <summary>
		/// Loads the type from the given assembly.
		/// </summary>
		/// <param name="typeName">Full name of the type.</param>
		/// <param name="assemblyName">The name of the assembly.</param>
		/// <returns>The type in the given assembly</returns>
		public static Type LoadAssemblyAndType(string typeName, string assemblyName)
		{
			return s_AssemblyCache.LoadAssemblyAndType(typeName, assemblyName);
		}

		/// <summary>
		/// Firsts the registered full name that ends with typeName.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		/// <returns></returns>
		public static string FullName(string typeName)
		{
			// Delegates expansion to the cache. Example: the partial ".GraphX.Group", as used by
			// IsGraphXGroup, is turned into the registered full name that ends with it.
			return s_Cache.GetFullName(typeName);
		}

		public static void Save(FilePath cacheFilePath)
		{
			// A new writer is created for each call. Nothing here keeps the writer.
			var writer = new TypeResolverWriter(cacheFilePath);
			s_Cache.Save(writer);
		}
		
		public static void SaveAndClose(FilePath cacheFilePath)
		{
			var writer = new TypeResolverWriter(cacheFilePath);
			// Saves before closing, so the cache content is written while the cache is still open.
			s_Cache.Save(writer);
			s_Cache.Close();
		}

		/// <summary>
		/// Gets the partial name, the part without prefixed hmi namespace.
		/// </summary>
		/// <param name="fullName">Full name including hmi namespace i.e. the type must be part of the hmi.</param>
		/// <returns>The type name within the hmi namespace default Siemens.Simatic.Hmi.Utah.<br>
		/// The type if the type is not part of the hmi.</br></returns>
		public static string GetPartialName(string fullName)
		{
			// Expands the name first, so a partial name comes back in its partial form relative to
			// DefaultNamespace.
			fullName = FullName(fullName);

			// The check is a plain prefix match on DefaultNamespace.
			if (fullName != null && fullName.StartsWith(DefaultNamespace))
			{
				// The leading dot is kept. Example: "Siemens.Simatic.Hmi.Utah.Tag.HmiTag" gives
				// ".Tag.HmiTag".
				return fullName.Substring(DefaultNamespace.Length);
			}

			// Names outside DefaultNamespace are returned in their expanded form. Null is returned
			// as null.
			return fullName;
		}

		/// <summary>
		/// Strips type name from its name space.
		/// Returns the type name without any namespace.
		/// </summary>
		/// <returns>The stripped name.</returns>
		public static string StripTypeName(string partialOrFullName)
		{
			if (partialOrFullName != null)
			{
				// Takes the text after the last dot. Example: "GraphX.Button" gives "Button", and
				// ".Tag.HmiTag" gives "HmiTag".
				int lastIndex = partialOrFullName.LastIndexOf('.');
				if (lastIndex >= 0)
				{
					return partialOrFullName.Substring(lastIndex + 1);
				}
			}
			// A name without a dot, and null, are returned unchanged.
			return partialOrFullName;
		}
	}
}
