using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// A more common interface to text data access.
    /// </summary>
    public interface ICommonTextDataAccess : Siemens.Welrator.Hmi.Utah.Globalization.ITextDataAccess
    {
        /// <summary>
        /// Gets the HmiObjectHandle that corresponds the object assigned to the named text property for this ICommonTextDataAccess..
        /// </summary>
        /// <param name="propertyName">The name of the textlist.</param>
        /// <returns>
        /// An HmiObjectHandle that points to the HmiMultilanguageString associated with the named text property.
        /// </returns>
        HmiObjectHandle GetHandle(string propertyName);

        /// <summary>
        /// Sets the the HmiObjectHandle associated with the named text property.
        /// </summary>
        /// <param name="propertyName">The name of the text property.</param>
        /// <param name="handle">The new HmiObjectHandle (may be null).</param>
        void SetHandle(string propertyName, HmiObjectHandle handle);
    }
}
