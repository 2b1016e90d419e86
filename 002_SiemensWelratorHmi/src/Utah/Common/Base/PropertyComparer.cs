using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Class for comparing two values of any type based on their string representation.
    /// </summary>
    public class PropertyComparer : System.Collections.IComparer
    {
        private IUITypeAdapter uiTypeAdapter;
        public PropertyComparer(IUITypeAdapter uiTypeAdapter)
        {
            this.uiTypeAdapter = uiTypeAdapter;
        }

        #region IComparer Members

        public int Compare(object a, object b)
        {
            // Orders by the text each value converts to, not by its native value, so numbers sort
            // as strings: "10" comes before "9".
            return String.Compare(PropertyConnector.ObjectDataToString(a, this.uiTypeAdapter), PropertyConnector.ObjectDataToString(b, this.uiTypeAdapter));
        }

        #endregion
    }
}
