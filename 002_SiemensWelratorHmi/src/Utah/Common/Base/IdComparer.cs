using System;
using System.Collections;

using Siemens.Automation.Multiuser;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Sorting Filter for comparison of <see cref="IHmiBusinessLogicObject"/> 
    /// or <see cref="HmiObjectHandle"/> objects based on internal Ids.
    /// </summary>
    public class IdComparer : IComparer
    {
        #region IComparer Member

        /// <summary>
        /// Compares two objects and returns an indication whether the 
        /// first compared object is smaller, greater or the same.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// negative number <paramref name="x"/> is smaller than <paramref name="y"/> wrt. to internal Id,
        /// '0' <paramref name="x"/> has the same internal Id as <paramref name="y"/>,
        /// positive number <paramref name="x"/> is greater than <paramref name="y"/> wrt. to internal Id.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// No <see cref="IHmiBusinessLogicObject"/> 
        /// or <see cref="HmiObjectHandle"/> object is passed into 
        /// <paramref name="x"/> or <paramref name="y"/>
        /// </exception>
        public int Compare(Object x, Object y)
        {
            // Each argument may be a business-logic object or a bare handle, so objects and
            // handles can be compared with each other.
            IHmiBusinessLogicObject xHmiObject = x as IHmiBusinessLogicObject;
            IHmiBusinessLogicObject yHmiObject = y as IHmiBusinessLogicObject;

            HmiObjectHandle xGuidId = null;
            HmiObjectHandle yGuidId = null;

            if (null != xHmiObject)
            {
                xGuidId = xHmiObject.Handle;
            }
            else if (x is HmiObjectHandle)
            {
                xGuidId = (HmiObjectHandle)x;
            }
            else
            {
                throw new ArgumentException("First argument is neither IHmiBusinessLogicObject nor HmiObjectHandle!");
            }
            if (null != yHmiObject)
            {
                yGuidId = yHmiObject.Handle;
            }
            else if (y is HmiObjectHandle)
            {
                yGuidId = (HmiObjectHandle)y;
            }
            else
            {
                throw new ArgumentException("Second argument is neither IHmiBusinessLogicObject nor HmiObjectHandle!");
            }

            // If both handles are null the result is 0. If only x's handle is null the result is
            // -1. If only y's handle is null the result is 1.
            if (null != xGuidId && null != yGuidId)
            {
                return xGuidId.CompareTo(yGuidId);
            }

            if (null == xGuidId)
            {
                return (null == yGuidId) ? 0 : -1;
            }

            return 1;
        }

        #endregion
    }
}
