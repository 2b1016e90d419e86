/*
 * Internal contract that lets infrastructure code close a DLC manager, returning a bool.
 */
namespace Siemens.Automation.Basics.Private
{
    internal interface IDlcManagerInfrastructure
    {
        bool Close();
    }
}
