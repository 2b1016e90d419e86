// Stand-in for the host's browsing contract of model objects (Siemens.Automation.CommonServices.Browsing.IModelAccess):
// an object of the model that is no plain host object (a light-weight object) but can be browsed.
namespace Siemens.Automation.CommonServices.Browsing
{
    /// <summary>A model object that is browsed without a host object of its own.</summary>
    public interface IModelAccess
    {
    }
}
