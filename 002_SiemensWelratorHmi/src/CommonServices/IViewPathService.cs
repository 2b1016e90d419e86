using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Gives the path at which a browsable is shown in a view (such as the project navigator).
    /// </summary>
    public interface IViewPathService
    {
        /// <summary>The path of the browsable in the named view.</summary>
        string GetPathString(IBrowsable browsable, string viewName);
    }
}
