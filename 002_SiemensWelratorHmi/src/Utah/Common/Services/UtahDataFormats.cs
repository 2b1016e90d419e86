using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Specifies clipboard format
    /// </summary>
    public static class UtahDataFormats
    {
        /// <summary>
        /// Format to copy root UtahObjects
        /// </summary>
        public const string RootObjects = @"utah_root_objects";

        /// <summary>
        /// Format to copy infos of root objects
        /// e.g. OrelativeID
        /// </summary>
        public const string RootObjectInfos = @"utah_root_objectinfos";

        /// <summary>
        /// Format to copy. Used to copy object data between projects.
        /// </summary>
        public const string RootObjectData = @"utah_root_objectdata";

        /// <summary>
        /// Formatter to serialize data
        /// </summary>
        public const string Formatter = @"utah_formatter";

        /// <summary>
        /// Formatter type
        /// </summary>
        public const string FormatterId = @"utah_id";

        /// <summary>
        /// Flag to copy objects in quiet mode which prevents the invokation of further dialogs
        /// like name confirmation
        /// </summary>
        public const string Quiet = @"utah_quiet";

        /// <summary>
        /// Format to copy delete = true
        /// </summary>
        public const string Operation = @"utah_operation";

        /// <summary>
        /// Format to copy. The value handled in this format are number of
        /// copied/pasted objects.
        /// </summary>
        public const string NumberOfObjects = @"utah_number_of_objects";

        /// <summary>
        /// Format to copy. The value handled in this format are projectIds of
        /// the source project.
        /// </summary>
        public const string SourceProject = @"utah_source_project";

        /// <summary>
        /// Format to copy. The value handled in this format are projectIds of
        /// the target project.
        /// </summary>
        public const string TargetProject = @"utah_target_project";

        /// <summary>
        /// Format to copy.
        /// </summary>
        public const string CopyMode = @"utah_copymode";

        /// <summary>
        /// Format to drag
        /// </summary>
        public const string DragImage = @"utah_drag_image";

        /// <summary>
        /// Format to copy XML-Formatted Text
        /// </summary>
        public const string XMLFormattedText = @"XMLFormattedText";

        /// <summary>
        /// Format to copy library data (SymbolLibrary, TypicalLibrary)
        /// </summary>
        public const string LibraryData = @"utah_library_data";

        /// <summary>
        /// Format to mark library data as not supported
        /// </summary>
        public const string LibraryNotSupported = @"utah_library_notsupported";

        /// <summary>
        /// Format to copy toolbox data
        /// </summary>
        public const string ToolboxData = @"utah_toolbox_data";

        /// <summary>
        /// Format to copy cached data
        /// </summary>
        public const string CachedDataId = "utah_cached_data_id";

        /// <summary>
        /// Format to copy
        /// </summary>
        public const string ScreenData = @"utah_screen_data";

        /// <summary>
        /// Format to copy
        /// </summary>
        public const string AnimationEssentialsData = @"utah_animationessentials_data";
    }
}
