/*
 * A single parameterless call that saves a DLC snapshot and returns nothing.
 */
namespace Siemens.Automation.Basics
{
    interface IDlcSnapshotSupport
    {
        void SaveDlcSnapshot();
    }
}
