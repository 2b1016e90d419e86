// Stand-in for the openness session (Siemens.Automation.Openness.Session): the permissions of the openness
// session of a working context, one per working context when shared.
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;

namespace Siemens.Automation.Openness.Session
{
    /// <summary>What the openness session of a working context may do.</summary>
    public interface ISessionPermission
    {
    }

    public static class SessionFactory
    {
        private sealed class SessionPermission : ISessionPermission
        {
        }

        private static readonly ConditionalWeakTable<IWorkingContext, SessionPermission> s_permissions = new ConditionalWeakTable<IWorkingContext, SessionPermission>();

        public static ISessionPermission CreateSessionPermissionInstance(IWorkingContext workingContext, bool shared)
        {
            return shared ? s_permissions.GetValue(workingContext, w => new SessionPermission()) : new SessionPermission();
        }
    }
}
