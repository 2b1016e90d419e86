using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Values are implicit from Added = 0, so inserting a member renumbers the ones after it.
    /// </summary>
    [PublicUse]
    public enum ListChangedReason
    {
        Added,
        Deleted,
        Modified,
        MassChange,
        ChildChange,
        ItemModified,

        /// <summary>
        /// The list was registered again: everything cached from it is out of date.
        /// </summary>
        ReRegister
    }
}
