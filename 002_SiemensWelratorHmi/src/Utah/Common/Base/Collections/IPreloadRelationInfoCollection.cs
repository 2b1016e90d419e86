using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// The relations whose objects are loaded together with a collection.
    /// </summary>
    public interface IPreloadRelationInfoCollection
    {
        void Add(IRelationInfo relationInfo);
    }
}
