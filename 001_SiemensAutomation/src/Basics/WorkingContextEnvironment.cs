using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Defines a lifecycle for the working context with respect to the overall tree of contexts
    /// </summary>
    [PublicUse]
    public enum WorkingContextEnvironment
    {
        /// <summary>
        /// Packages and global services such as file io services etc.
        /// </summary>
        Application, 

        /// <summary>
        /// * Global project services (ProjectServices singleton etc.)
        /// * ConnectionData for project data queries
        /// </summary>
        Project,

        /// <summary>
        /// * Global library services
        /// * ConnectionData for library data queries
        /// </summary>
        Library,

        /// <summary>
        /// MiniProject is 3 by position. IL is 4, LibraryElement and Persistence are pinned to 5 and 6,
        /// and existing numbers must stay as they are when members are added.
        /// </summary>
        MiniProject,

        /// <summary>
        /// The environment of the intermediate (IL) working context.
        /// </summary>
        IL = 4,

        /// <summary>
        /// Context that manages a single library element, ConnectionData does not 
        /// reference project data access any more
        /// </summary>
        LibraryElement = 5,

        Persistence = 6,

        /// <summary>
        /// Context of a unit test; the access control asks no providers in it
        /// </summary>
        UnitTest = 7
    }
}
