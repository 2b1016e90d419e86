/*
 * Two values: Information is the zero default and Warning is one.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices 
{    
    [Private]
    public enum SecondaryMessageClass 
    {
        Information = 0,    
        Warning = 1
    }
}
