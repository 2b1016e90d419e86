using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface to describe a property for a property grid node as an other collection type with some parameter.
    /// This is implemented by HmiObjectChildrenTypeConverter and GenericFormsUiTypeConverter
    /// </summary>
    public interface IGetHmiCollectionService
    {
        /// <summary>
        /// Name of the property to show for the node in place of propertyName.
        /// </summary>
        string PropertyToShow(string propertyName);

        /// <summary>
        /// Collection shown for the named property.
        /// </summary>
        ICollection GetHmiCollection(string propertyName);

    }
}
