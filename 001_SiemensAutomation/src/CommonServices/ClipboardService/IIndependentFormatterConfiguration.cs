using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Provides access to the no snapshot mode of the supplied IIndependentFormatters before Add() commencement
    /// Once, the Add() function is called, internal data structures are set to a minimal version, i.e. only data shapshots only
    /// e.g. the type descriptor, the object id, description etc. 
    /// Furthermore, prerequisite, interns on the addabled object have to be met. That is, the object must support an unique object id,
    /// that can be used to track the availability of an object at a later stage (see ResolveObject function). If the object is also capable of
    /// providing a derived group id, than it has to make use of the correct counter id for new objects, and support the max id resolution function
    /// in order to produce the correct sequence.
    /// Misalignment of ids can be otherwise hard to detect and are detected only stochastically.
    /// </summary>
    [PublicUse]
    public interface IIndependentFormatterConfiguration
    {
        /// <summary>
        /// This function will advice the Formatter that every following IndependentFormatter.Add operation shall avoid snapshotting the serializable data.
        /// Because this is controlled by command with appropriate type and context descriptors there is no need to deal with change notifications/ownership.
        /// Such a mode change within a mixed or ambiguous environment will remove the current supplied sync information within the formatter instance(s).
        /// Functions that rely on explicit sync information will therefore not work in general. Function that have full control over the execution though will work
        /// since the sync information inside the IDataObject will be updated step wise and will always reflect the current state of the current node set.
        /// </summary>
        void SetNoSnapshotMode();
    }
}
