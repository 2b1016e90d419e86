namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// The environment of a background thread whose progress is connected to the progress
    /// service through <see cref="IBackgroundThreadConnector"/>.
    /// </summary>
    internal interface IProgressInBackgroundThreadEnvironment
    {
    }
}
