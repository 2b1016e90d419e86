/*
 * Resource IDs for undo transaction names, each prefixed with "Undo.", meant to be passed to
 * TransactionNameHelper.CreateTransactionName. When several objects are involved, the ID is used
 * with ".Plural" appended, for example "Undo.DeleteObject.Plural". ResourceType supplies the
 * default resource provider for these IDs.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Defines common internal transaction names
    /// </summary>
    public struct CommonTransactionNames
    {
        /// <summary>
        /// As const fields, these values are compiled into the calling code, so changing one only
        /// takes effect after callers are rebuilt.
        /// </summary>
        public const string CreateObject = "Undo.CreateObject";
        public const string DeleteObject = "Undo.DeleteObject";
        public const string RenameObject = "Undo.RenameObject";
        public const string EditObject = "Undo.EditObject";
        public const string EditExtProperty = "Undo.EditExtProperty";
        public const string EditExtProperties = "Undo.EditExtProperties";
        public const string EditProperty = "Undo.EditProperty";
        public const string MoveObject = "Undo.MoveObject";
        public const string PasteObject = "Undo.PasteObject";
        public const string PasteExcel = "Undo.PasteExcel";
        public const string Autofillout = "Undo.Autofillout";
        public const string InsertText = "Undo.InsertText";
        public const string RowReorder = "Undo.RowReorder";
        public const string Import = "Undo.Import";
        public const string CtrlDelete = "Undo.CtrlDelete";
        public const string CtrlCut = "Undo.CtrlCut";
        public const string CtrlPaste = "Undo.CtrlPaste";
        public const string Replace = "Undo.Replace2"; // after changing "replace"-settings on the gui the old language transactions are confusing when displayed
        public const string ReplaceText = "Undo.ReplaceText";
        public const string ReplaceAll = "Undo.ReplaceAll";

        /// <summary>
        /// Resolved through TypeResolver on every access rather than cached; the
        /// CreateTransactionName overload without a resProvider argument uses it.
        /// </summary>
        public static Type ResourceType { get { return TypeResolver.Resolve(".Framework.TransactionNameHelper"); } }
    }
}
