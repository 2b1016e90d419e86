using System.Collections;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Creates the commands that go to an object (and one of its properties) in the editors.
    /// </summary>
    public interface ICreateGotoCommandService
    {
        /// <summary>The command that goes to a property of an object.</summary>
        ICommand CreateGotoCommand(ObjectId objectId, string propertyName, IDictionary additionalInformation);

        /// <summary>The command that goes to a property of an object within a device.</summary>
        ICommand CreateGotoCommand(ObjectId objectId, ObjectId deviceId, string propertyName, IDictionary additionalInformation);
    }
}
