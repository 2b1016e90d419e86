namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    /// <summary>
    ///   The string table of the robust file service's error messages (Resource.resx).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resource()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Siemens.Automation.Basics.FileService.Robustness.Private.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
