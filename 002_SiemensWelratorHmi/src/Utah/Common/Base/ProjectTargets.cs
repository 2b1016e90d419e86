namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Indicates whether project is either main project or mini project or 'unknown'.
    /// </summary>
    public enum ProjectTargets
    {
        /// <summary>
        /// Unknown is 0, so it is the default value.
        /// </summary>
        Unknown = 0,
        MainProject = 1,
        MiniProject = 2
    } ;
}
