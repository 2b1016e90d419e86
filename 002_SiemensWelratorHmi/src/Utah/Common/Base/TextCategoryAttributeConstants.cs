/*
 * Lists text category names as string constants. The alarm, runtime and screen groups each start
 * with a bare prefix constant, followed by numbered or named subcategories. The system event and
 * comment categories follow, and two further names are appended at the end. One screen name is
 * kept private and exposed through a static property instead of a public constant.
 */
using System.CodeDom.Compiler;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public static class TextCategoryAttributeConstants
	{
		/// <summary>
		/// Constant values are compiled into the callers' assemblies, so a changed value here
		/// reaches other assemblies only after they are rebuilt.
		/// </summary>
		public const string AlarmTC = "AlarmTC";
		public const string AlarmTC_AlarmClass01 = "AlarmTC_AlarmClass01";
		public const string AlarmTC_AlarmClass02 = "AlarmTC_AlarmClass02";
		/// <summary>
		/// The value is shorter than the constant's name, so code matching stored category strings
		/// must use this constant and not text derived from the name.
		/// </summary>
		public const string AlarmTC_AlarmViewColumHeader = "AlarmTC_AViewCHeader";
		public const string AlarmTC_DiscreteAlarmText = "AlarmTC_DiscreteAlarmText";
		public const string AlarmTC_AnalogAlarmText = "AlarmTC_AnalogAlarmText";
		public const string AlarmTC_GroupText = "AlarmTC_GroupText";
		public const string AlarmTC_InfoText = "AlarmTC_InfoText";
		public const string AlarmTC_EventText = "AlarmTC_EventText";
		public const string AlarmTC_UserAlarmText = "AlarmTC_UserAlarmText";
		/// <summary>
		/// Runtime categories share the HMIRuntimeTC prefix; some names repeat with a 02 suffix, as
		/// with the tag and security entries.
		/// </summary>
		public const string HMIRuntimeTC = "HMIRuntimeTC";
		public const string HMIRuntimeTC_Curve = "HMIRuntimeTC_Curve";
		public const string HMIRuntimeTC_FreeText = "HMIRuntimeTC_FreeText";
		public const string HMIRuntimeTC_MTB = "HMIRuntimeTC_MTB";
		public const string HMIRuntimeTC_Recipe01 = "HMIRuntimeTC_Recipe01";
		public const string HMIRuntimeTC_Recipe02 = "HMIRuntimeTC_Recipe02";
		public const string HMIRuntimeTC_Recipe03 = "HMIRuntimeTC_Recipe03";
		public const string HMIRuntimeTC_RTSecurity = "HMIRuntimeTC_RTSecurity";
		public const string HMIRuntimeTC_RTSecurity02 = "HMIRuntimeTC_RTSecurity02";
		public const string HMIRuntimeTC_Tag = "HMIRuntimeTC_Tag";
		public const string HMIRuntimeTC_Tag02 = "HMIRuntimeTC_Tag02";
		public const string HMIRuntimeTC_TextList = "HMIRuntimeTC_TextList";
		public const string HMIRuntimeTC_UserArchive = "HMIRuntimeTC_UserArchive";
		public const string HMIRuntimeTC_Wireless = "HMIRuntimeTC_Wireless";
		public const string HMIRuntimeTC_InfoHelpRecipe = "HMIRuntimeTC_InfoHelpRecipe";
		public const string HMIScreenTC = "HMIScreenTC";
		/// <summary>
		/// Screen numbers are padded to two digits, Screen01 through Screen12, so ordinal string
		/// order matches numeric order.
		/// </summary>
		public const string HMIScreenTC_Screen01 = "HMIScreenTC_Screen01";
		public const string HMIScreenTC_Screen02 = "HMIScreenTC_Screen02";
		public const string HMIScreenTC_Screen03 = "HMIScreenTC_Screen03";
		public const string HMIScreenTC_Screen04 = "HMIScreenTC_Screen04";
		public const string HMIScreenTC_Screen05 = "HMIScreenTC_Screen05";
		public const string HMIScreenTC_Screen06 = "HMIScreenTC_Screen06";
		public const string HMIScreenTC_Screen07 = "HMIScreenTC_Screen07";
		public const string HMIScreenTC_Screen08 = "HMIScreenTC_Screen08";
		public const string HMIScreenTC_Screen09 = "HMIScreenTC_Screen09";
		public const string HMIScreenTC_Screen10 = "HMIScreenTC_Screen10";
		public const string HMIScreenTC_Screen11 = "HMIScreenTC_Screen11";
		public const string HMIScreenTC_Screen12 = "HMIScreenTC_Screen12";
		public const string HMIScreenTC_ContainerPlainText = "HMIScreenTC_ContainerPlainText";
		public const string HMIScreenTC_Unit = "HMIScreenTC_Unit";
		public const string HMIScreenTC_TextFieldText = "HMIScreenTC_TextFieldText";
		public const string HMIScreenTC_ForeignControl = "HMIScreenTC_ForeignControl";
		public const string HMIScreenTC_InfoHelpScreen01 = "HMIScreenTC_InfoHelpScreen01";
		public const string HMIScreenTC_InfoHelpScreen02 = "HMIScreenTC_InfoHelpScreen02";
		public const string HMIScreenTC_InfoHelpScreen03 = "HMIScreenTC_InfoHelpScreen03";
		public const string HMIScreenTC_NCPartProgramView = "HMIScreenTC_NCPartProgramView";
		public const string HMIScreenTC_FormattedText01 = "HMIScreenTC_FormattedText01";
		public const string HMIScreenTC_FormattedText02 = "HMIScreenTC_FormattedText02";
		public const string HMIScreenTC_FormattedText03 = "HMIScreenTC_FormattedText03";
		public const string HMIScreenTC_MultiLineEditFieldText = "HMIScreenTC_MultiLineEditFieldText";
		/// <summary>
		/// The RuntimeText series has 01 to 08 and 10 as public constants; 09 is available only
		/// through the property at the end of the class.
		/// </summary>
		public const string HMIScreenTC_RuntimeText01 = "HMIScreenTC_RuntimeText01";
		public const string HMIScreenTC_RuntimeText02 = "HMIScreenTC_RuntimeText02";
		public const string HMIScreenTC_RuntimeText03 = "HMIScreenTC_RuntimeText03";
		public const string HMIScreenTC_RuntimeText04 = "HMIScreenTC_RuntimeText04";
		public const string HMIScreenTC_RuntimeText05 = "HMIScreenTC_RuntimeText05";
		public const string HMIScreenTC_RuntimeText06 = "HMIScreenTC_RuntimeText06";
		public const string HMIScreenTC_RuntimeText07 = "HMIScreenTC_RuntimeText07";
		public const string HMIScreenTC_RuntimeText08 = "HMIScreenTC_RuntimeText08";
		public const string HMIScreenTC_RuntimeText10 = "HMIScreenTC_RuntimeText10";
		public const string HMISystemEventTC = "HMISystemEventTC";
		/// <summary>
		/// The comment group has only this entry and no bare prefix constant.
		/// </summary>
		public const string HMICommentTC_RTSecurity = "HMICommentTC_RTSecurity";
		/// <summary>
		/// Because it is private, this value is reachable from outside only through
		/// HmiScreenTextCategoryRuntimeText09. That property is read at run time rather than copied
		/// into callers, so outside this class the value cannot be used in switch cases or
		/// attribute arguments.
		/// </summary>
		private const string s_HmiScreenTextCategoryRuntimeText09 = "HMIScreenTC_RuntimeText09";
		/// <summary>
		/// The name and value differ in their suffix, so stored data contains the value text, not
		/// the name.
		/// </summary>
		public const string HmiIlScreenTC_Text = "HmiIlScreenTC_GenericPlainText";
		public const string HMIRuntimeTC_ParameterSet = "HMIRuntimeTC_ParameterSet";
		public static string HmiScreenTextCategoryRuntimeText09
		{
			get
			{
				return s_HmiScreenTextCategoryRuntimeText09;
			}
		}
	}
}
