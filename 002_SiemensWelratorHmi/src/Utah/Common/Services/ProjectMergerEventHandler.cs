using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Defines the signature of a method that handles a project merger event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event data.</param>
    public delegate void ProjectMergerEventHandler(object sender, ProjectMergerEventArgs e);
}
