/*
 * Lets a core object accept pending changes unless its core attributes mark it undeletable. In
 * that case the change is refused with the edit-in-server-project rationale.
 */
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    /// <summary>
    /// Classifies system objects; undeletable objects can only be edited in the server project.
    /// </summary>
    public class SystemObjectClassification : ObjectClassificationBase
    {
        private readonly ICoreObject s_CoreObject;

        public SystemObjectClassification(ICoreObject coreObject)
        {
            s_CoreObject = coreObject;
        }

        /// <inheritdoc />
        public override bool CanPendChange(out MultilingualText rationale)
        {
            // The attribute set is read on every call, so a later change to IsUndeletable is
            // reflected without creating a new classification.
            if (s_CoreObject.GetAttributeSet<ICoreAttributes>().IsUndeletable)
            {
                rationale = Rationale.EditInServerProject;
                return false;
            }

            rationale = null;
            return true;
        }
    }
}
