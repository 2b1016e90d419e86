namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface to convert the context from MultilingualText into MultilingualTextAdapter.
    /// </summary>
    internal interface IContextMultilingualString
    {
        /// <summary>
        /// Gets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        object StringContext { get; }
    }
}
