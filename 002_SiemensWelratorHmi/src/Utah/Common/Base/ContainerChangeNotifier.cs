namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.Multiuser;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.ObjectFrame.Events;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.Openness.State;

    /// <summary>
    /// Helper class to monitor change of ClusterOwner objects
    /// </summary>
    public class ContainerChangeNotifier : IDlc, IObjectChangedHook, ICoreHook, IServiceProvider, IBusinessLogicObjectFactory
    {
        #region fields
        /// <summary>
        /// Screens already stamped during the running command, keyed by id; the value only repeats
        /// the key. It is cleared when the command ends.
        /// </summary>
        private Dictionary<ObjectId, ObjectId> m_ClusterOwnerCache = new Dictionary<ObjectId, ObjectId>(5);
        //some working member variables
        private IWorkingContext m_peWorkingContext;
        private IEngineeringState m_engineeringState;
        private ICommandProcessor m_commandProcessor;
        private IObjectTypeInfo m_objectTypeInfoScreenData;
        private IObjectTypeInfo m_objectTypeInfoReport;
        private bool m_AttachedToCommandProcessor;
        #endregion

        #region IDlc Members

        /// <summary>
        /// Is the DLC called when it is loaded
        /// IDlc-interface.
        /// </summary>
        /// <param name="workingContext">Working context.</param>
        /// <returns>True if attached.</returns>
        public bool Attach(IWorkingContext workingContext)
        {
            if (null == workingContext)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_peWorkingContext = workingContext;

            return true;
        }

        /// <summary>
        /// Is the DLC called after it is loaded and initialized
        /// IDlc-interface.
        /// </summary>
        public void PostAttach()
        {
            // that should also work in multiuser
            m_engineeringState = StateFactory.CreateEngineeringStateInstance(m_peWorkingContext, true);
            // PostAttach runs after Attach, so m_peWorkingContext is set here; the cast throws if
            // the working context is no IPlatformServiceContainer.
            m_commandProcessor = ((IPlatformServiceContainer)m_peWorkingContext).GetService("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            ICoreContext coreContext = m_peWorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext") as ICoreContext;
            // Either type lookup can yield null if the type is not registered; IsTypeOf then
            // decides with a null type.
            m_objectTypeInfoScreenData = coreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.GraphX.HmiScreenData");
            m_objectTypeInfoReport = coreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Report.HmiReportSectionData");
        }

        /// <summary>
        /// Is the DLC called before it is detached
        /// IDlc-interface.
        /// </summary>
        public void PreDetach()
        {
            m_engineeringState = null;

            // Unhook first, so a command that ends after detach cannot call back into cleared
            // fields.
            if (this.m_AttachedToCommandProcessor)
            {
                this.RemoveHandlerFromCommandProcessor();
            }

            m_commandProcessor = null;
            m_peWorkingContext = null;
            m_objectTypeInfoScreenData = null;
            m_objectTypeInfoReport = null;
        }

        /// <summary>
        /// Detach.
        /// </summary>
        public void Detach()
        {
        }

        /// <summary>
        /// Cloning is not supported.
        /// IDlc-interface.
        /// </summary>
        /// <param name="workingContext">Working context.</param>
        /// <returns>The IDlc returned.</returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the state of the can unload.
        /// </summary>
        /// <value>The state of the can unload.</value>
        public PreDetachResults CanUnload
        {
            get
            {
                return PreDetachResults.CanClose;
            }
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName
        {
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Gets the working context
        /// IDlc-interface.
        /// </summary>
        /// <value>The working context.</value>
        public IWorkingContext WorkingContext
        {
            get { return m_peWorkingContext; }
        }

        /// <summary>
        /// Event handler to be called after changes have been made to each object
        /// </summary>
        /// <param name="changedObject">The first change should be the object that directly holds the property subject to change (but no guarantee).</param>
        /// <param name="eventArg">The notification event data.</param>
        void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArg)
        {
            // The single-argument form is wrapped in an array so both hooks share one path.
            this.DoOnObjectChanged(changedObject, new Automation.ObjectFrame.Events.ObjectChangedEventArgs[] { eventArg });
        }

        /// <summary>
        /// Event handler to be called after changes have been made to each object
        /// </summary>
        /// <param name="changedObject">The first change should be the object that directly holds the property subject to change.</param>
        /// <param name="eventArgs">The notification event data.</param>
        void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs[] eventArgs)
        {
            this.DoOnObjectChanged(changedObject, eventArgs);
        }

        /// <summary>
        /// Returns this instance for the object changed hook service.
        /// </summary>
        /// <param name="serviceType">The requested service type.</param>
        /// <returns>This instance or null.</returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IObjectChangedHook))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Creating business logic objects is not supported.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="serviceCookie">Manual cookie.</param>
        /// <returns>The business logic object.</returns>
        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private helpers
        private bool IsNormalMode
        {
            get
            {
                if (m_engineeringState != null)
                {
                    // Import, export and external-application runs do not change the modification
                    // time.
                    if (m_engineeringState.ImportMode || m_engineeringState.ExportMode || m_engineeringState.ExternalApplicationMode)
                    {
                        return false;
                    }
                }
                return true;
            }
        }


        #region Handle ClusterOwner Changes

        /// <summary>
        /// Method to clear internal caches
        /// </summary>
        private void ClearCache()
        {
            this.m_ClusterOwnerCache.Clear();
        }

        /// <summary>
        /// Event handler to be called after changes have been made to each object
        /// </summary>
        /// <param name="changedObject">The first change should be the object that directly holds the property subject to change (but no guarantee).</param>
        /// <param name="eventArgs">The notification event data.</param>
        private void DoOnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs[] eventArgs)
        {
            if (changedObject == null)
            {
                return;
            }

            //Modifieddate cannot be incremented during file system conversion
            if (changedObject.Persistence != null && changedObject.Persistence.IsProjectConversionActive)
            {
                return;
            }

            if (!this.IsNormalMode)
            {
                return;
            }

            ICoreObject clusterOwner = changedObject.GetClusterOwner();

            // Only changes inside screen data clusters are stamped; reports pass only if their
            // type also counts as screen data.
            if ((null != clusterOwner) && clusterOwner.IsTypeOf(m_objectTypeInfoScreenData))
            {
                // Subscribe lazily on the first stamped change, so a command with no screen
                // changes costs nothing extra.
                if (!this.m_AttachedToCommandProcessor)
                {
                    m_commandProcessor.Executed += commandProcessor_Executed;
                    this.m_AttachedToCommandProcessor = true;
                }

                ICoreObject screenData = clusterOwner;

                // For report sections the cluster owner is a section, so the timestamp goes to its
                // parent screen.
                if (clusterOwner.IsTypeOf(m_objectTypeInfoReport))
                {
                    // For HmiScreenDataSection the screenData is actually the root element which is given as the ClusterOwner.
                    screenData = clusterOwner.GetParent();
                }

                // The timestamp is set once per screen per command; e.g. 50 changes to one screen
                // within a command write ModifiedTime once.
                if (!this.m_ClusterOwnerCache.ContainsKey(screenData.Id))
                {
                    this.m_ClusterOwnerCache.Add(screenData.Id, screenData.Id);
                    (screenData.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).ModifiedTime = changedObject.Context.GetTimestamp();
                }
            }
        }

        /// <summary>
        /// If the command is finished remove the changed-handler.
        /// </summary>
        /// <param name="sender">Command processor which calls the changed handler.</param>
        /// <param name="e">Command processor arguments.</param>
        private void commandProcessor_Executed(object sender, CommandCancelEventArgs e)
        {
            // Executed also fires for nested commands; the handler is removed, and the cache
            // cleared, only when no command or multi-command is running.
            if ((null != m_commandProcessor) && !m_commandProcessor.IsCommandBeingExecuted && !m_commandProcessor.IsMultiCommandBeingExecuted)
            {
                this.RemoveHandlerFromCommandProcessor();
            }
        }

        private void RemoveHandlerFromCommandProcessor()
        {
            // Clearing the cache here lets the next command stamp the same screens again.
            m_commandProcessor.Executed -= commandProcessor_Executed;
            this.ClearCache();
            this.m_AttachedToCommandProcessor = false;
        }
        #endregion Handle ClusterOwner Changes

        #endregion
    }

}
