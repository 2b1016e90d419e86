using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Attribute to mark DLCs that could not implement the IBehaviolComponent interface and therefore need a transparent adapter.
    /// </summary>
    [InternalUse]
    [AttributeUsage(AttributeTargets.Class)]
    sealed class NeedsTransparentDlcAdapterAttribute : Attribute
    {
        /// <summary>
        /// This is a marker only and carries no data.
        /// </summary>
        public NeedsTransparentDlcAdapterAttribute() { }
    }
}
