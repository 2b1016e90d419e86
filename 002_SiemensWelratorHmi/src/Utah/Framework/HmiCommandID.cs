namespace Siemens.Welrator.Hmi.Utah.Framework
{
    public class HmiCommandID
    {
        public const string            ProjectNew   = "Project.New";
        /// <summary>
        /// The command ID with this suffix is the UI-update companion of Project.New.
        /// </summary>
        public const string ProjectNewUpdateUI = "Project.New.UpdateCommandUI"; // ExecuteTime: only used for Framework internal purpose
        public const string               ProjectOpen  = "Project.Open";
        public const string ProjectOpenUpdateUI = "Project.Open.UpdateCommandUI"; // ExecuteTime: updating the cmdui
        public const string            ProjectExit   = "Project.Exit";
        public const string ProjectExitUpdateUI = "Project.Exit.UpdateCommandUI"; // ExecuteTime: updating the cmdui
        public const string ProjectNewBtn = "Project.NewBtn";
        public const string ProjectNewBtnUI = "Project.NewBtn.UpdateCommandUI"; // ExecuteTime: updating the cmdui

        //Project.NewItem
        public const string ProjectNewItemBtn = "Project.NewItemBtn";
        public const string ProjectNewItemBtnUI = "Project.NewItemBtn.UpdateCommandUI"; // ExecuteTime: updating the cmdui
        public const string ProjectNewItemBtnBeforeDropDown = "Project.NewItemBtn.BeforeDropDown"; // ExecuteTime: updating the cmdui


        public const string ProjectStartWizard = "Project.StartWizard"; // ExecuteTime: updating the cmdui
        public const string ProjectCloseWizard = "Project.CloseWizard"; // ExecuteTime: updating the cmdui

        public const string EditDelete      = "Edit.Delete";
        public const string EditCut         = "Edit.Cut";
        public const string EditCopy        = "Edit.Copy";
        public const string EditCopyToExcel = "Edit.CopyToExcel";	
        /// <summary>
        /// [CommandID(EditFlatCopy)] Command for SpreadSheet copy to excel
        /// </summary>
        public const string EditFlatCopy    = "Edit.FlatCopy";
        public const string EditPaste       = "Edit.Paste";
        public const string EditSelectAll   = "Edit.SelectAll";

        public const string EditUndo        = "Edit.Undo";
        public const string EditRedo        = "Edit.Redo";


        public const string EditDeleteUpdateUI      = "Edit.Delete.UpdateCommandUI";
        public const string EditCutUpdateUI         = "Edit.Cut.UpdateCommandUI";
        public const string EditCopyUpdateUI        = "Edit.Copy.UpdateCommandUI";
        public const string EditCopyToExcelUpdateUI = "Edit.CopyToExcel.UpdateCommandUI";
        public const string EditPasteUpdateUI       = "Edit.Paste.UpdateCommandUI";
        public const string EditSelectAllUpdateUI   = "Edit.SelectAll.UpdateCommandUI";

        public const string EditUndoUpdateUI        = "Edit.Undo.UpdateCommandUI"; 
        public const string EditRedoUpdateUI        = "Edit.Redo.UpdateCommandUI"; 
        /// <summary>
        /// Appending this to a command ID gives its UI-update ID, for example "Edit.Cut" becomes
        /// "Edit.Cut.UpdateCommandUI".
        /// </summary>
        public const string UpdateCommandPostfix     = ".UpdateCommandUI";

        public const string              ViewResetLayout   = "View.ResetLayout";
        public const string ViewResetLayoutUpdateCommandUI = "View.ResetLayout.UpdateCommandUI";
        public const string ViewToolbarsUpdateCommandUI    = "View.ToolBars.UpdateCommandUI";

        public const string MainViewUpdateCommandUI   = "Main.View.UpdateCommandUI";

        /// <summary>
        /// Does not follow the dotted "Area.Action" pattern; callers must use this exact string.
        /// </summary>
        public const string OptionsSettingsID = "ToolsOptionsID";
        /// <summary>
        /// [CommandID(SilentMode)] SilentMode command. 
        /// If the workbench has silent mode set to true, all message boxes will be suppressed
        /// and a default value will be returned from the message box.
        /// </summary>
        public const string      SilentMode   = "WorkbenchFrame.SilentMode";


        public const string LicenseUIChange = "License.UIChange"; // ExecuteTime: LicenseUIChange

        public const string ShowIntellisense = "Application.ShowIntellisense";
        public const string ShowIntellisenseUpdateCommandUI = "Application.ShowIntellisense.UpdateCommandUI";

        public const string ShowTypeEditor = "Application.ShowTypeEditor";
        public const string ShowTypeEditorUpdateCommandUI = "Application.ShowTypeEditor.UpdateCommandUI";
    }
}
