namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Defines the signature of a method that handles a drag event of a project merger.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event data.</param>
    public delegate void ProjectMergerDragEventHandler(object sender, ProjectMergerDragEventArgs e);
}
