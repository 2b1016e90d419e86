/*
 * Returns a substitute for a command's object, given that object, the command id and the named
 * arguments.
 */
namespace Siemens.Automation.CommonServices {
    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;

    [PublicImplements]
    public interface IReplaceCommandObject {
        object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments);
    }
}
