using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Constants
{
    /// <summary>
    /// Centralized definition of all default properties which can be used by Adapters.
    /// </summary>
    [PublicUse]
    public static class PropertyAdapterNames
    {
        /// <summary>
        /// Represents ICON Adapter without dependencies to other icon components.
        /// </summary>
        public const string BaseIconPropertyAdapter = "Icon";

        /// <summary>
        /// Represents the rendered ICON Adapter in any user interface. 
        /// </summary>
        public const string FinalIconPropertyAdapter = "FinalIcon";

        /// <summary>
        /// Describes the OverlayIcon Adapter which is lower level Ic.
        /// </summary>
        public const string OverlayIconPropertyAdapter = "OverlayIcon";

        /// <summary>
        /// Describes a Group Icon Adapter which is a lower level service
        /// that is part of the ExtraIcon Composite service.
        /// </summary>
        public const string GroupIconPropertyAdapter = "GroupIcon";

        /// <summary>
        /// Describes the ExtraIcon Adapter which is a lower level IconOverlay service
        /// that represents a composite service of GroupIcon and StatusIcon.
        /// </summary>
        public const string ExtraIconPropertyAdapter = "ExtraIcon";

        /// <summary>
        /// Describes the StatusIcon Adapter which is a lower level service
        /// that is part of the ExtraIcon Composite service.
        /// </summary>
        public const string StatusIconPropertyAdapter = "StatusIcon";

        /// <summary>
        /// This property contains a BrowsableViewStates Enum which can used for ColorProvider and FontProvider.
        /// </summary>
        public const string BrowsableViewStatePropertyAdapter = "BrowsableViewState";
		
        /// <summary>
        /// Describes a Adapter which indicates whether the DisplayData is read-only.
        /// </summary>
        public const string DisplayReadOnlyPropertyAdapter = "DisplayReadOnly";

        /// <summary>
        ///  Indicates the compare action for the object e.g. add, remove, changed
        /// </summary>
        public const string CompareActionPropertyAdapter = "CompareAction";

        /// <summary>
        /// Indicates the compare state for the object e.g. offline, online ...
        /// </summary>
        public const string CompareStatusEnumPropertyAdapter = "StatusEnumValue";

        /// <summary>
        /// Describes an adapter that indicates if the browsable can potentially
        /// have children.
        /// </summary>
        public const string BracketHasChildrenPropertyAdapter = "HasChildren";
		
        /// <summary>
        /// Describes an adapter that provides the full name of the browsable.
        /// </summary>
        public const string FullNamePropertyAdapter = "FullName";
    }
}
