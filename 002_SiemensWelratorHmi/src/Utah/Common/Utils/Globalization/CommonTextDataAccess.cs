using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Common text data access with multiuser support by inheritance from GeneralTextDataAccess.
    /// The main responsibility is help in object deletion if the last refrence to an object 
    /// handle is destroyed.
    /// </summary>
    /// <remarks>
    /// Following features are supported in addition to GeneralTextDataAccess:
    /// 
    ///- proper object handling to be shared in ObjectContainer in CTC
    ///- dependency on CTC services is indirectly introduced 
    ///- object deletion
    /// </remarks>
    public class CommonTextDataAccess : GeneralTextDataAccess, ICommonTextDataAccess, ITextDataAccess
    {
        #region private members 

        private IContext m_context;

        #endregion 

        #region constructors 

        /// <summary>
        /// Initialization of the common text data access object. All prerequisites for the CTC usage has to be created before.
        /// </summary>
        /// <param name="hmiContext">HMI Context.</param>
        /// <param name="textParent">The parent coreobject.</param>
        /// <exception cref="ArgumentNullException">CTC isn't initialized.</exception>
        public CommonTextDataAccess(IContext hmiContext, ICoreObject textParent)
            : base(textParent) 
        {
            if (hmiContext == null)
            {
                throw new ArgumentNullException("hmiContext");
            }
            m_context = hmiContext;
        }

        #endregion 

        #region ICommonTextDataAccess Members

        /// <summary>
        /// Gets a handle.
        /// </summary>
        /// <param name="propertyName">Name of property.</param>
        /// <returns>
        /// HmiObjectHandle object.
        /// </returns>
        public HmiObjectHandle GetHandle(string propertyName)
        {
            // A property holding something that is not an ICoreObject is treated the same as an
            // empty property.
            var objectProp = ((ITextDataAccess)this)[propertyName] as ICoreObject;
            if (objectProp == null)
            {
                return HmiObjectHandle.Empty;
            }
            return HmiObjectConstants.GetHandleFromCoreObject(objectProp);
        }

        /// <summary>
        /// Sets a handle.
        /// </summary>
        /// <param name="propertyName">Name of property.</param>
        /// <param name="handle">HmiObjectHandle object.</param>
        public void SetHandle(string propertyName, HmiObjectHandle handle)
        {
            // Null and empty handles both clear the property. A handle whose CoreObject is not
            // ICoreTextDataAccess also stores null.
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                ((ITextDataAccess)this)[propertyName] = null;
            }
            else
            {
                ((ITextDataAccess)this)[propertyName] = handle.CoreObject as ICoreTextDataAccess;
            }
        }

        /// <summary>
        /// Deletes a text object once its refrence count is 0. 
        /// </summary>
        /// <param name="textObject">
        /// The text object. 
        /// </param>
        protected override void DeleteTextObject(ICoreTextDataAccess textObject)
        {
            // Text objects that are not core objects are left to be handled elsewhere; no deletion
            // is attempted.
            var coreObj = textObject as ICoreObject;
            if (coreObj == null)
            {
                return;
            }

            // With no deleter available in the context the object is simply not deleted and no
            // error is raised.
            var objDeleter = m_context.CoreObjectDeleter;
            if (objDeleter != null)
            {
               objDeleter.Delete(coreObj);
            }
        }

        #endregion
    }
}
