using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Left and Right share the value 2, so flag tests cannot tell them apart.
    /// </summary>
    [Flags]
    [Private]
    public enum CompareObjects
    {
        None = 0,

        Bracket = 1,

        Left = 2,
        Right = 2,
    }
}
