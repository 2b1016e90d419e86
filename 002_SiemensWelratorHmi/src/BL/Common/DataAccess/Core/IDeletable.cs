namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    /// <summary>
    /// An object that is told when it is removed from its list.
    /// </summary>
    public interface IDeletable
    {
        /// <summary>
        /// Deletes the object.
        /// </summary>
        void Delete();
    }
}
