// Stand-in for the project documentation of the HMI (Siemens.Welrator.Hmi.Utah.ProjectDocumentation): the
// content that an object fills with the localized value of a property.
namespace Siemens.Welrator.Hmi.Utah.ProjectDocumentation
{
    /// <summary>The documented content of a property.</summary>
    public class DocumentationContent
    {
    }
}
