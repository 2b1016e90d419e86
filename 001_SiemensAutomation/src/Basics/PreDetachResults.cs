/*
 * Three outcomes of a pre-detach check; IDlcLegacy.CanUnload returns this type.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum PreDetachResults
    {
        CanClose,

        OperationPending,

        ObjectsModified
    }
}
