namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Reads and writes one reference property that has no index or key; a null target does
    /// nothing.
    /// </summary>
    public interface IFieldValueAccess
    {
        /// <summary>
        /// Gets the value of the handled property of the object o. The property must not have an index or key.
        /// </summary>
        /// <param name="o">The object which is to be acccessed. If the target is null, nothing happens.
        /// If the target of the access proxy does not mach o, autoamtically adjustes.
        /// </param>
        HmiObjectHandle GetValue(IHmiObject o);

        /// <summary>
        /// Gets the value of the handled property of the object o. The property must not have an index or key.
        /// </summary>
        /// <param name="o">The object which is to be acccessed. If the target is null, nothing happens.
        /// If the target of the access proxy does not mach o, autoamtically adjustes.
        /// </param>
        HmiObjectHandle[] GetValues(IHmiObject o);

        /// <summary>
        /// Sets the value of the handled property of the object o. The property must not have an index or key.
        /// </summary>
        /// <param name="o">The object which is to be acccessed. If the target is null, nothing happens.
        /// If the target of the access proxy does not mach o, autoamtically adjustes.
        /// </param>
        /// <param name="handle">The handles to set.</param>
        /// <param name="backRefHanding">Indicates how backrefs are handled in the scenario of
        /// case 3.14.8 Instance properties with type HmiId/HmiIdCollection
        /// e.g: with this mode it is possible to specify that the currently referenced tag remains referenced eventhough a sxge is replaced by a tag during the parameter mapping..
        ///
        /// </param>
        void SetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHanding);

        /// <summary>
        /// Array form of SetValue; backRefHanding has the same effect as it does there.
        /// </summary>
        void SetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHanding);
    }
}
