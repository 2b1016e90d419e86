// Stand-in for the HMI engineering-to-runtime identities of the host (Siemens.Welrator.Hmi.BL.Es2Il.Identity):
// the ids of engineering objects (a plain id, a virtual id of a part that lives in a host object, an id
// fixed for the runtime) and the identity of an object, which a core object may offer as a service.
using System;

namespace Siemens.Welrator.Hmi.BL.Es2Il.Identity
{
    /// <summary>The id of an engineering object.</summary>
    public interface IEsObjectId
    {
    }

    /// <summary>The id of an engineering object that is a host object: its guid.</summary>
    public class EsObjectId : IEsObjectId
    {
        public EsObjectId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }

    /// <summary>The id of a part that has no host object of its own: its id and the guid of the host object that holds it.</summary>
    public class VirtualEsObjectId : EsObjectId
    {
        public VirtualEsObjectId(Guid id, Guid hostId) : base(id)
        {
            HostId = hostId;
        }

        public Guid HostId { get; private set; }
    }

    /// <summary>The id of an engineering object whose runtime id is fixed: its guid.</summary>
    public class FixedRtIdObjectId : IEsObjectId
    {
        public FixedRtIdObjectId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }

    /// <summary>The identity of an engineering object: its id, and the services it offers (such as its navigator).</summary>
    public interface IChromIdentity
    {
        IEsObjectId EsObjectId { get; }

        T AccessService<T>() where T : class;
    }
}
