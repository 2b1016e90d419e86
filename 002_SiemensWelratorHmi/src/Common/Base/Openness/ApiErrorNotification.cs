/*
 * Extends ErrorNotification with the name of the property an error belongs to.
 */
using Siemens.Welrator.Hmi.Utah.Common;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// ErrorNotification with additional PropertyName.
    /// </summary>
    public class ApiErrorNotification : ErrorNotification
    {
        private string propertyName;

        /// <summary>
        /// ApiErrorNotification constructor with PropertyName.
        /// </summary>
        public ApiErrorNotification(string propertyName) : base()
        {
            this.propertyName = propertyName;
        }

        /// <summary>
        /// PropertyName.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                // The setter hands ValidateIfNotNull a NullReferenceException for the value, while
                // the constructor stores whatever name it is given without that check.
                value.ValidateIfNotNull(new System.NullReferenceException("PropertyName"));
                propertyName = value;
            }
        }
    }
}
