// Stand-in for the hardware configuration's openness navigation (Siemens.Welrator.HwConfiguration): the
// extension through which a part adds relations to the openness navigation of a hardware object, and the
// attribute set of an HMI application that tells its runtime.
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.HwConfiguration.Basics.Services.Openness
{
    /// <summary>Gives the objects of a relation that the hardware configuration itself does not know.</summary>
    public interface IHwcnOpennessNavigationExtension
    {
        IBrowsableCollection GetRelatedObjects(IBrowsable parent, string browsableTypeName, string relationName, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);
    }
}

namespace Siemens.Welrator.HwConfiguration.Hmi.Model
{
    /// <summary>The attribute set of an HMI application (the target of an HMI device).</summary>
    public interface IHmiApplicationAttributes : IAttributeSet
    {
        HmiApplicationRtId HmiRuntimeId { get; }
    }
}
