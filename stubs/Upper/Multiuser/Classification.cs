// Stand-in for the multiuser classification contracts (Siemens.Automation.Multiuser.Classification): a
// classifier DLC tells for an object of a multiuser session whether a change of it may be pended in the
// local session (with the reason when not), whether it can provide its identity and which objects depend
// on it; the base class answers "yes" and "none" for what a classification does not decide itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.Multiuser.Classification
{
    public interface IObjectClassification
    {
        event EventHandler CanPendChangeInvalidated;

        /// <summary>Whether a change of the object may be pended; the reason and an object to change instead when not.</summary>
        bool CanPendChange(out MultilingualText rationale, out ICoreObject alternative);

        bool CanProvideIdentity(out MultilingualText rationale);

        IEnumerable<ICoreObject> GetDependentObjects();
    }

    public interface IObjectClassifier
    {
        IObjectClassification Classify(ICoreObject coreObject, ICorePersistence persistence);
    }

    public abstract class ObjectClassificationBase : IObjectClassification
    {
        public virtual event EventHandler CanPendChangeInvalidated;

        /// <summary>Whether a change of the object may be pended; the reason when not.</summary>
        public abstract bool CanPendChange(out MultilingualText rationale);

        bool IObjectClassification.CanPendChange(out MultilingualText rationale, out ICoreObject alternative)
        {
            alternative = null;
            return CanPendChange(out rationale);
        }

        public virtual bool CanProvideIdentity(out MultilingualText rationale)
        {
            rationale = null;
            return true;
        }

        public virtual IEnumerable<ICoreObject> GetDependentObjects()
        {
            return Enumerable.Empty<ICoreObject>();
        }
    }

    /// <summary>The reasons a classification gives.</summary>
    public static class Rationale
    {
        public static MultilingualText EditInServerProject { get { return "The object can only be changed in the server project."; } }
    }
}
