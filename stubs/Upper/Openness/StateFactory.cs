// Stand-in for the openness state factory (Siemens.Automation.Openness.State.StateFactory): one engineering
// state per working context (shared by whoever asks for the same context).
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;

namespace Siemens.Automation.Openness.State
{
    public static class StateFactory
    {
        private static readonly ConditionalWeakTable<IWorkingContext, EngineeringState> s_states = new ConditionalWeakTable<IWorkingContext, EngineeringState>();

        public static IEngineeringState CreateEngineeringStateInstance(IWorkingContext workingContext, bool shared)
        {
            return shared ? s_states.GetValue(workingContext, w => new EngineeringState()) : new EngineeringState();
        }

        public static IMapperState CreateMapperStateInstance(IWorkingContext workingContext, bool shared)
        {
            return shared ? s_states.GetValue(workingContext, w => new EngineeringState()) : new EngineeringState();
        }
    }
}
