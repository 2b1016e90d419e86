namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The BaseValueAccess class defines methods to get and set values used in the FieldValueReferenceInfo class.
    /// </summary>
    public abstract class BaseValueAccess : IFieldValueAccess
    {
        /// <summary>
        /// Gets the value of an HmiObjectHandle object that contains a reference.
        /// </summary>
        /// <param name="o">HmiObject to get from.</param>
        /// <returns>HmiObjectHandle of the reference.</returns>
        public abstract HmiObjectHandle GetValue(IHmiObject o);

        /// <summary>
        /// Gets the values of an array of HmiObjectHandle objects that contain references.
        /// </summary>
        /// <param name="o">HmiObject to get from.</param>
        /// <returns>HmiObjectHandles of the references.</returns>
        public abstract HmiObjectHandle[] GetValues(IHmiObject o);

        /// <summary>
        /// Sets the value of an HmiObjectHandle object that contains a reference.
        /// </summary>
        /// <param name="o">HmiObject to set to.</param>
        /// <param name="handle">HmiObjectHandle of the reference.</param>
        /// <param name="backRefHandling">The way backreferences are to be handled when set.</param>
        public abstract void SetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling);

        /// <summary>
        /// Sets the values of an array of HmiObjectHandle objects that contains references.
        /// </summary>
        /// <param name="o">HmiObject to set to.</param>
        /// <param name="handles">HmiObjectHandles of the references.</param>
        /// <param name="backRefHandling">The way backreferences are to be handled when set.</param>
        public abstract void SetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling);
    }
}
