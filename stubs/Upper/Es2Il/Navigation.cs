// Stand-in for the HMI engineering-to-runtime navigation of the host (Siemens.Welrator.Hmi.BL.Es2Il.Navigation):
// a reference is navigated to the identity of the object it refers to; a navigator gives the children of an
// identity, one identity or a collection of them per child entry. Only the host navigates; no stand-in here
// offers a navigator or makes child entries.
using System.Collections.Generic;
using Siemens.Welrator.Hmi.BL.Es2Il.Identity;

namespace Siemens.Welrator.Hmi.BL.Es2Il.Navigation
{
    /// <summary>A reference to an engineering object.</summary>
    public interface IChromReference
    {
        /// <summary>The identity of the referenced object.</summary>
        IChromIdentity Identity { get; }
    }

    /// <summary>Navigates from an identity to its children.</summary>
    public interface IChromNavigator
    {
        IEnumerable<ChildInfo> GetChildren();
    }

    /// <summary>One child entry of a navigator.</summary>
    public abstract class ChildInfo
    {
    }

    /// <summary>A child entry that holds one identity.</summary>
    public class SingleChildInfo : ChildInfo
    {
        public IChromIdentity Value { get; }
    }

    /// <summary>A child entry that holds several identities.</summary>
    public class CollectionChildInfo : ChildInfo
    {
        public IEnumerable<IChromIdentity> Value { get; }
    }
}
