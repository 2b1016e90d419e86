namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Parameter object for GetHmiObject request. In this simple version it is only used to retrieve 
    /// the proper base object from a user interface object (when called with IHmiObject.PeObject).
    /// </summary>
    public class GetHmiObjectParameterObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether GetHmiObject shall return the base object.
        /// </summary>
        /// <value>
        /// <c>true</c> if to return HMI base object; otherwise, <c>false</c>.
        /// </value>
        public bool ReturnBase
        {
            // Both flags default to false when the object is created without setting them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether more than one result is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if more than one object is allowed; otherwise, <c>false</c>.
        /// </value>
        public bool MoreThanOneObjectAllowed
        {
            get;
            set;
        }
    }
}
