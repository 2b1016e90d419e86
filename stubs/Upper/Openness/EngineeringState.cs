// Stand-in for the engineering state of the openness layer (Siemens.Automation.Openness.State): the modes
// an engineering session can be in (import, export, migration, external application, macro), and the
// mapper state of an openness action. Nothing here enters a mode or starts an action, so a state is in none.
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
        public bool MigrationMode { get; }
        public bool ExternalApplicationMode { get; }
        public bool ImportMode { get; }
        public bool InternalMacroMode { get; }
        public bool ExportMode { get; }
        public bool IsCustomActionActive { get; }
        public bool IsCreateActionActive { get; }
        public bool IsDeleteActionActive { get; }
    }
}
