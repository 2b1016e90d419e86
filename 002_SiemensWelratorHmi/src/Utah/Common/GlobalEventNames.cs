/*
 * Names global events as string constants, covering project lifecycle, view and frame selection,
 * object changes, undo, UI updates, migration, conversion and language changes. Each value equals
 * its constant's name except for the two selection events.
 */
using System.CodeDom.Compiler;
using Siemens.Welrator.Hmi.Utah.Common;

namespace Siemens.Welrator.Hmi.Utah.Common
{
	public class GlobalEventNames
	{
		/// <summary>
		/// Being internal, this name is usable only inside this assembly, and its value is distinct
		/// from the public CultureChanged.
		/// </summary>
		internal const string CultureChangedGlobal = "CultureChangedGlobal";

		/// <summary>
		/// Public constants are copied into calling assemblies at compile time, so changing a value
		/// requires rebuilding every assembly that uses it.
		/// </summary>
		public const string CultureChanged = "CultureChanged";

		public const string ProjectOpened = "ProjectOpened";

		public const string ProjectClosed = "ProjectClosed";

		public const string ProjectCreated = "ProjectCreated";

		public const string ProjectSaved = "ProjectSaved";

		public const string ProjectSaving = "ProjectSaving";

		/// <summary>
		/// The value carries an Event suffix that the name lacks, so listeners and raisers must
		/// both use this constant rather than the name text.
		/// </summary>
		public const string ViewSelected = "ViewSelectedEvent";

		public const string FrameSelected = "FrameSelectedEvent";

		public const string DeviceTypeChanged = "DeviceTypeChanged";

		public const string ApplicationExit = "ApplicationExit";

		public const string ResetToolbox = "ResetToolbox";

		public const string ObjectChanged = "ObjectChanged";

		public const string ObjectCreated = "ObjectCreated";

		public const string ObjectDeleted = "ObjectDeleted";

		public const string ObjectRenamed = "ObjectRenamed";

		public const string S7ProjectChanging = "S7ProjectChanging";

		public const string ColleagueCommand = "ColleagueCommand";

		public const string UndoStarted = "UndoStarted";

		public const string UndoFinished = "UndoFinished";

		public const string FontFamilyChanged = "FontFamilyChanged";

		public const string UpdateUI = "UpdateUI";

		public const string FreezeUI = "FreezeUI";

		public const string ProjectContextCreated = "ProjectContextCreated";

		public const string StartMigration = "StartMigration";

		public const string Step7IntegrationChanged = "Step7IntegrationChanged";

		public const string ConversionWarning = "ConversionWarning";

		public const string ConversionAcceptance = "ConversionAcceptance";

		public const string DeviceTypeChangedForSaveAsVersion = "DeviceTypeChangedForSaveAsVersion";

		public const string OperationInProgress = "OperationInProgress";

		public const string EditingLanguageChanged = "EditingLanguageChanged";
	}
}
