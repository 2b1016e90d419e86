/*
 * Lists four access levels; NotRequired comes first, so it is the zero value that any unset field
 * of this type holds.
 */
namespace Siemens.Automation.CommonServices.AccessControl 
{    
    using Siemens.Automation.ComponentContracts;
    
    [PublicUse]
    public enum AccessRight 
    { 
        NotRequired,        // default if not specified
        FullAccess, 
        ReadOnlyAccess, 
        AccessDenied
    }
}
