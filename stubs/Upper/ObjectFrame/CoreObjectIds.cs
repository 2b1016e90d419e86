// Stand-in for the host object model's support of common object ids: a core object writes its object id
// and hands on its parent (so the id service walks up to the base object of a relative id, or to the root),
// and the host's resolver DLC "Siemens.Automation.ObjectFrame.CommonObjectIdResolver" finds the object of
// that id in the store of the parent it is given (of its own working context for the first level of an
// absolute id). The id stays with the object through a rename or a move; a deleted object does not resolve.
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Host objects have common object ids.</summary>
    public partial class CoreObject : IStrongCommonObjectIdSupport
    {
        string IStrongCommonObjectIdSupport.ResolverDlcId { get { return CommonObjectIdResolverDlc.ServiceId; } }

        object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
        {
            var coreObject = (ICoreObject)commonObject;
            writer.WriteInt64(coreObject.Id.Value);
            return coreObject.GetParent();
        }

        object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
        {
            // The object is found by its id in the store of the base object.
            writer.WriteInt64(((ICoreObject)commonObject).Id.Value);
            return baseObject;
        }
    }

    /// <summary>The resolver of the common object ids of host objects.</summary>
    public sealed class CommonObjectIdResolverDlc : Siemens.Stubs.Upper.StandInDlc, IStrongCommonObjectIdResolver
    {
        public const string ServiceId = "Siemens.Automation.ObjectFrame.CommonObjectIdResolver";

        public object Resolve(ICommonObjectIdReader reader, object parent)
        {
            var id = new ObjectId(reader.ReadInt64());
            var parentObject = parent as ICoreObject;
            ICoreContext store = parentObject != null ? parentObject.Context : WorkingContext.DlcManager.Load(CoreContextDlc.ServiceId) as ICoreContext;
            // LookupInstance gives no deleted object.
            return store == null ? null : store.LookupInstance(id);
        }
    }
}
