using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.AccessControl;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    /// <summary>
    /// An access control provider DLC (registered for persistence contexts in
    /// tests/data/Meta/DlcManager/CommonServices.Tests.xml): it grants the right that the command
    /// carries in its argument "Access", and marks refused commands with the argument "Notified".
    /// </summary>
    public sealed class TestAccessControlProvider : IDlc, IAccessControlProviderFeedback
    {
        private IWorkingContext m_WorkingContext;

        public AccessControlProviderResult RequestAuthorization(ICommand command)
        {
            object access = command.Arguments["Access"];
            return new AccessControlProviderResult(access == null ? AccessRight.NotRequired : (AccessRight)access, command.CommandID);
        }

        public AccessControlProviderResult RequestAuthorization(string token) => new AccessControlProviderResult(AccessRight.NotRequired, token);

        public void NotifyAccessDenied(ICommand command) => command.Arguments["Notified"] = true;

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
        }

        IDlc IDlc.Clone(IWorkingContext workingContext) => null;

        PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

        string IDlc.ClassName => nameof(TestAccessControlProvider);

        IWorkingContext IDlc.WorkingContext => m_WorkingContext;
    }
}
