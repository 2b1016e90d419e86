/*
 * Flag set of context relevances, where zero means none and bit one means online.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{ 
    [PublicUse]
    [Flags]
    public enum ContextRelevanceType
    {
        None = 0,
        Online = 1
    }
}
