// Stand-in for the HMI engineering-to-runtime identities of the host (Siemens.Welrator.Hmi.BL.Es2Il.Identity):
// the ids of engineering objects (a plain id, a virtual id of a part that lives in a host object, an id
// fixed for the runtime) and the identity of an object, which a core object may offer as a service. Only the
// host makes ids and identities; no stand-in here does (the code only reads them).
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
        public Guid Id { get; }
    }

    /// <summary>The id of a part that has no host object of its own: its id and the guid of the host object that holds it.</summary>
    public class VirtualEsObjectId : EsObjectId
    {
        public Guid HostId { get; }
    }

    /// <summary>The id of an engineering object whose runtime id is fixed: its guid.</summary>
    public class FixedRtIdObjectId : IEsObjectId
    {
        public Guid Id { get; }
    }

    /// <summary>The identity of an engineering object: its id, and the services it offers (such as its navigator).</summary>
    public interface IChromIdentity
    {
        IEsObjectId EsObjectId { get; }

        T AccessService<T>() where T : class;
    }
}
