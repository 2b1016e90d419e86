namespace Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes
{
    /// <summary>
    /// Determines behaviour of autocompletion if user has specified path.
    /// </summary>
    public enum PathBehaviour
    {
        /// <summary>
        /// Don't consider path at all.
        /// </summary>
        None,
        /// <summary>
        /// Determined display based on path as child path relative to root of autocompletion storage.
        /// </summary>
        Root,
        /// <summary>
        /// Determined display based on path as relative path based on the parent of the input element.
        /// </summary>
        Parent
    }
}
