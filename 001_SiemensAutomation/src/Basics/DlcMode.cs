namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Describes the scope of the loaded services
    /// </summary>
    [ComponentContracts.PublicUse]
    public enum DlcMode
    {
        /// <summary>
        /// The loaded service is the same for all of the working contexts in the application
        /// </summary>
        SingletonGlobal = 0,

        /// <summary>
        /// The loaded service is the same for all of the working contexts for one project
        /// </summary>
        SingletonContext = 1,

        /// <summary>
        /// The loaded service is different for every working context
        /// </summary>
        SingletonNever = 2
    }
}
