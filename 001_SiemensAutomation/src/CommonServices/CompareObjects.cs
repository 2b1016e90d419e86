using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Left and Right occupy separate bits, so flag tests can tell them apart.
    /// </summary>
    [Flags]
    [Private]
    public enum CompareObjects
    {
        None = 0,

        Bracket = 1,

        Left = 2,
        Right = 4,
    }
}
