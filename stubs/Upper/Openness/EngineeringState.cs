// Stand-in for the engineering state of the openness layer (Siemens.Automation.Openness.State): the modes
// an engineering session can be in (import, export, migration, external application, macro), and the
// mapper state of an openness action. A new state is in none of them until its owner sets one.
namespace Siemens.Automation.Openness.State
{
    public interface IEngineeringState
    {
        bool MigrationMode { get; }
        bool ExternalApplicationMode { get; }
        bool ImportMode { get; }
        bool InternalMacroMode { get; }
        bool ExportMode { get; }
    }

    /// <summary>The export mode of the engineering state (the host keeps it apart from the other modes).</summary>
    public interface IEngineeringMode
    {
        bool ExportMode { get; }
    }

    public interface IMapperState
    {
        bool IsCustomActionActive { get; }
        bool IsCreateActionActive { get; }
        bool IsDeleteActionActive { get; }
    }

    public class EngineeringState : IEngineeringState, IMapperState, IEngineeringMode
    {
        public bool MigrationMode { get; set; }
        public bool ExternalApplicationMode { get; set; }
        public bool ImportMode { get; set; }
        public bool InternalMacroMode { get; set; }
        public bool ExportMode { get; set; }
        public bool IsCustomActionActive { get; set; }
        public bool IsCreateActionActive { get; set; }
        public bool IsDeleteActionActive { get; set; }
    }
}
