namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    ///     Traces what a thread synchronizer dispatches; set through <see cref="IThreadSynchronizerTest.Tracer"/>.
    /// </summary>
    internal interface ITracer
    {
    }
}
