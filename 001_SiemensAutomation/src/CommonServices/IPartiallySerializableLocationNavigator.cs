/*
 * Location navigator whose members can be serialized against a working context; IsSerialized
 * reports whether that has happened.
 */
namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.Basics;
    interface IPartiallySerializableLocationNavigator : ILocationNavigator
    {
        void SerializeMembers(IWorkingContext workingContext);
        bool IsSerialized { get; }
    }
}
