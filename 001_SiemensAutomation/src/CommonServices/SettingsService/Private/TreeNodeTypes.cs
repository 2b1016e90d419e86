/*
 * Flag values for tree node kinds. Any sets all sixteen low bits, so it includes Template,
 * Setting, Navigation and every combination of them.
 */
using System;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    [Flags]
    internal enum TreeNodeTypes
    {
        None = 0,
        Template = 1,
        Setting = 2,
        Navigation = 4,
        Any = 0xFFFF
    }
}
