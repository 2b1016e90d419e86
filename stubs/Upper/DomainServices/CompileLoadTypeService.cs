// Stand-in for the host's compile and load type service (Siemens.Automation.DomainServices): the contract of
// the DLC "Siemens.Automation.DomainServices.CompileLoadTypeService". No host service implements it here,
// so a load by that id gives nothing.
namespace Siemens.Automation.DomainServices
{
    /// <summary>Compiles and loads the types of a project.</summary>
    public interface ICompileLoadTypeService
    {
    }
}
