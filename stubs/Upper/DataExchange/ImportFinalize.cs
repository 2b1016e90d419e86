// Stand-in for the host's import finalize actions (Siemens.Automation.DataExchange.Import.IImportFinalize):
// actions that an import runs by priority when it is finalized.
namespace Siemens.Automation.DataExchange.Import
{
    public interface IImportFinalize
    {
        int Priority { get; }

        void Process();
    }
}
