// Stand-in for the HMI engineering-to-runtime navigation of the host (Siemens.Welrator.Hmi.BL.Es2Il.Navigation):
// a reference is navigated to the identity of the object it refers to.
using Siemens.Welrator.Hmi.BL.Es2Il.Identity;

namespace Siemens.Welrator.Hmi.BL.Es2Il.Navigation
{
    /// <summary>A reference to an engineering object.</summary>
    public interface IChromReference
    {
        /// <summary>The identity of the referenced object.</summary>
        IChromIdentity Identity { get; }
    }
}
