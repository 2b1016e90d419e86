// Stand-in for the library model of the common services (Siemens.Automation.CommonServices.Library.Model):
// the host object types of libraries, library types and versions, which the HMI tests host objects against.
namespace Siemens.Automation.CommonServices.Library.Model
{
    /// <summary>Host object type of a library type (objects of it are type members).</summary>
    public abstract class CoreLibraryType
    {
    }

    /// <summary>Host object type of a version of a library type.</summary>
    public abstract class VersionObjectBase
    {
    }

    /// <summary>Host object type of a library (the environment root of a library's objects).</summary>
    public abstract class CoreLibraryObject
    {
    }

    /// <summary>Host object type of a version that is used by reference.</summary>
    public abstract class ByRefVersionObject
    {
    }
}
