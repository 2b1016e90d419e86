// Stand-in for the host's Siemens.Automation.ComponentContracts.NotNullAttribute: marks a member
// that never returns null. It carries no behaviour.
using System;

namespace Siemens.Automation.ComponentContracts
{
    /// <summary>The member never returns null.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute { }
}
