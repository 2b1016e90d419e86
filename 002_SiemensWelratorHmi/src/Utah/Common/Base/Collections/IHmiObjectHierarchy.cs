namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// A collection that shows its objects as a tree whose rows expand and collapse.
    /// </summary>
    public interface IHmiObjectHierarchy
    {
        bool HasHierarchy { get; }

        int ExpandRow(IHmiObject hmiObject);

        int CollapseRow(IHmiObject hmiObject);

        void ExpandAllRows();

        bool HasChildCollection(IHmiObject o);
    }
}
