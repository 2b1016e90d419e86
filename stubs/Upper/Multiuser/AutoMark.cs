// Stand-in for the multiuser auto-mark service (Siemens.Automation.Multiuser.AutoMark): the contract of the
// provider of the command that auto-marks changed objects while it runs; a single-user session registers
// no provider, so none runs.
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Multiuser.AutoMark
{
    public interface IActiveAutoMarkCommandProvider
    {
        ICommand CurrentActiveCommand { get; }
    }
}

namespace Siemens.Automation.Multiuser.AutoMark
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// What a command auto-marks: the objects it lists itself, and whether the command inspector may
    /// add the objects it finds.
    /// </summary>
    public static class AutoMarkCommandExtensions
    {
        private sealed class AutoMarkState
        {
            public bool InspectionDisabled;
            public readonly List<object> Objects = new List<object>();
        }

        private static readonly ConditionalWeakTable<ICommand, AutoMarkState> s_states = new ConditionalWeakTable<ICommand, AutoMarkState>();

        public static void DisableCommandInspection(ICommand command)
        {
            if (command == null) { throw new System.ArgumentNullException("command"); }
            s_states.GetOrCreateValue(command).InspectionDisabled = true;
        }

        public static void AddAutomarkObjects(ICommand command, IEnumerable<object> objects)
        {
            if (command == null) { throw new System.ArgumentNullException("command"); }
            if (objects == null) { return; }
            var state = s_states.GetOrCreateValue(command);
            lock (state.Objects) { state.Objects.AddRange(objects); }
        }

        public static void AddAutomarkObject(this ICommand command, object obj)
        {
            if (command == null) { throw new System.ArgumentNullException("command"); }
            var state = s_states.GetOrCreateValue(command);
            lock (state.Objects) { state.Objects.Add(obj); }
        }
    }
}
