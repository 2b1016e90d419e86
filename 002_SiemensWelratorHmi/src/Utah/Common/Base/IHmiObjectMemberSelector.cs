using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Selects the members of a collection of HMI objects: filters, sorting and the host query they make.
    /// </summary>
    public interface IHmiObjectMemberSelector : IHmiObjectCollectionParams
    {
        event MemberSelectorChangedEventHandler MemberSelectorChanged;

        /// <summary>The host object type the selection iterates over.</summary>
        IObjectTypeInfo PeObjectType { get; }

        /// <summary>How the selected members are sorted.</summary>
        MemberSelectorSortCriteria SortCriteria { get; set; }

        void AddFilter(IMemberSelectorFilter filter);

        void OnMemberSelectorChanged(MemberSelectorChangedFlags flags);

        IQueryExpression GetPeMemberSelector(IHmiObjects manager);

        ICoreObjectCollection CreateCoreObjectCollection(IHmiObjects manager);
    }
}
