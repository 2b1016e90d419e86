// Stand-in for the host object model's change list (Siemens.Automation.ObjectFrame.ChangeList): the kinds
// of change a change list entry records.
namespace Siemens.Automation.ObjectFrame.ChangeList
{
    public enum ChangeType
    {
        Modify,
        ModifyAttribute,
        PropertyChanged,
        CreateAggregation,
        Delete,
        OnLinkAdded,
        SpecialChange
    }
}
