using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A proxy business logic object for a hmi object. 
    /// </summary>
    internal class SelectionOnlyCopyProxyObject : IBusinessLogicObject, ICopyHook, ICoreHook
    {
        /// <summary>
        /// Both arguments are required, because OnCopy needs the core object and the working
        /// context to load the factory.
        /// </summary>
        internal SelectionOnlyCopyProxyObject(ICoreObject coreObject, IWorkingContext workingContext)
        {
            if (null == coreObject)
            {
                throw new System.ArgumentNullException("coreObject");
            }

            if (null == workingContext)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            m_coreObject = coreObject;
            m_workingContext = workingContext;
        }

        public ICoreObject CoreObject
        {
            get { return m_coreObject; }
            set { m_coreObject = value; }
        }

        /// <summary>
        /// copies control property values from one to another core object
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        void ICopyHook.OnCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
        {
            // A missing source or copy context makes the hook do nothing, without an error.
            if (null == sourceObject || null == copyContext)
            {
                return;
            }

            // if any parent object is already copied then we could return with no action
            //
            // ==> this avoids the adaption of control properties via hmi object control
            // if one of its parents (e.g. screen) has been copied
            ICoreObject sourceParent = sourceObject.GetParent();
            // If the parent is part of the same copy, the parent's copy handles this object too.
            // Going on here would adapt the control properties twice.
            if (null != sourceParent)
            {
                if (copyContext.IsSourceObject(sourceParent))
                {
                    // we return because a parent item has been copied
                    // => the copy hook will be called when the parent item is copied too
                    return;
                }
            }

            // determine dlc which is in charge for control handling
            IHmiBusinessLogicObjectFactory hmiObjectFactory = GetHmiObjectFactory();
            // A missing factory is treated as a hard failure, not as a silent skip.
            if (null == hmiObjectFactory)
            {
                throw new InvalidOperationException("Failed to load DLC HmiObjectFactory");
            }

            // create HmiObject control and determone whether the control is implementing the copy hook
            ICopyHook copyHook = hmiObjectFactory.CreateBusinessLogicObjectExt(CoreObject, null) as ICopyHook;

            // copy action handles the hmi copy special processing to ensure
            // that the copy has the same state as the original - this is
            // not the same thing as simple cut/paste.
            if (null != copyHook)
            {
                // The call is forwarded only when the HMI business logic object for CoreObject
                // implements ICopyHook. Otherwise nothing is copied here.
                copyHook.OnCopy(action, sourceObject, targetObject, copyContext);
            }
        }

        /// <summary>
        /// This loads the HMI object factory DLC by its fixed name. It returns null if the load
        /// fails or if the result does not implement IHmiBusinessLogicObjectFactory.
        /// </summary>
        private IHmiBusinessLogicObjectFactory GetHmiObjectFactory()
        {
            // determines dlc factory name from HmiObject
            string hmiBlobContName = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory";

            // create HmiObject business logic factory

            return m_workingContext.DlcManager.Load(hmiBlobContName) as IHmiBusinessLogicObjectFactory;
        }

        private ICoreObject m_coreObject;
        private IWorkingContext m_workingContext;
    }
}
