namespace Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes
{
    /// <summary>
    /// Specifies the kind of environment that is expected.
    /// </summary>
    public enum EnvironmentType : short
    {
        /// <summary>
        /// The acceptable environment can be a project or library.
        /// </summary>
        AllEnvironments = 0,
        /// <summary>
        /// The acceptable environment is a project only.
        /// </summary>
        Project = 1,
        /// <summary>
        /// The acceptable environment is a library only.
        /// </summary>
        Library = 2,
        /// <summary>
        /// The acceptable environment is a library element only.
        /// </summary>
        LibraryElement = 4
    }
}
