/*
 * Wraps the inherited command builder so that each HMI object operation (setting properties,
 * deleting, creating) is queued and executed in a single call. The short overloads run with undo
 * requested. Attach stores the working context, and PostAttach then passes the command processor
 * and HMI context to Init. Both are loaded lazily on first read through the working context's
 * DlcManager, so Attach must run before PostAttach. Starting, ending and aborting a multi-command
 * are handed straight to the same command processor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// hmiruntime master only:
    /// This service provides a DLC-internal auxiliary command infrastructure. 
    /// The service relies on the CommandProcessor only; it itself does not offer a command processing infrastructure.
    /// </summary>
    public class HmiBusinessLogicDataService : PeCommandBuilder, IDlc
    {
        #region Constructors

        public HmiBusinessLogicDataService()
        {
        }

        #endregion

        #region IDlc implementations

        /// <summary>
        /// IDlc: WorkingContext
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get
            {
                return PeWorkingContext;
            }
        }

        /// <summary>
        /// IDlc: PostAttach
        /// </summary>
        public void PostAttach()
        {
            // Runs after Attach, so PeWorkingContext is already set when the CommandProcessor and
            // HmiContext getters are read here. Those getters load their values on demand through
            // its DlcManager before Init receives them.
            Init(CommandProcessor, PeWorkingContext, HmiContext);
        }

        /// <summary>
        /// IDlc: Attach
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            // Only stores the context and always reports success; nothing is loaded until
            // PostAttach reads the lazy properties.
            PeWorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// IDlc: Clone
        /// Do not implement
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // Returns null, so no copy of this service is made for another working context.
            return null;
        }

        /// <summary>
        /// IDlc: CanUnload
        /// OK for this dlc
        /// </summary>
        public PreDetachResults CanUnload
        {
            // Always CanClose; unloading is never refused by this service.
            get { return PreDetachResults.CanClose; }
        }

        /// <summary>
        /// IDlc: PreDetach
        /// </summary>
        public void PreDetach()
        {
        }

        /// <summary>
        /// IDlc: Detach
        /// </summary>
        public void Detach()
        {
        }

        public string ClassName
        {
            get
            {
                // Uses the runtime type, so a derived class reports its own full name.
                return this.GetType().FullName;
            }
        }

        #endregion

        #region Public implementations

        /// <summary>
        /// Every short overload in this region passes undoRequired = true, so its change is
        /// executed with undo requested.
        /// </summary>
        public bool SetHmiObjectPropertyEx(object hmiObjectOrComponent, string propertyName, object newValue)
        {
            return SetHmiObjectPropertyEx(hmiObjectOrComponent, propertyName, newValue, true);
        }

        public bool SetHmiObjectPropertyEx(object hmiObjectOrComponent,
            string propertyName, object newValue, bool undoRequired)
        {
            // Every operation in this class calls Reset before queueing and Execute right after,
            // so one public call maps to one Reset, queue, Execute cycle.
            Reset();
            base.SetHmiObjectPropertyWithoutExecute(hmiObjectOrComponent, propertyName, newValue);
            // The caller receives whatever Execute reports for the single queued property change.
            return Execute(undoRequired);
        }

        public bool SetHmiObjectPropertiesEx(object hmiObjectOrComponent,
            NameObjectCollection propertyValueCollection)
        {
            return SetHmiObjectPropertiesEx(hmiObjectOrComponent, propertyValueCollection, true);
        }

        /// <summary>
        /// Same cycle as the single-property setter, but the whole collection of name/value pairs
        /// is queued before the one Execute.
        /// </summary>
        public bool SetHmiObjectPropertiesEx(object hmiObjectOrComponent,
            NameObjectCollection propertyValueCollection, bool undoRequired)
        {
            Reset();
            base.SetHmiObjectPropertiesWithoutExecute(hmiObjectOrComponent, propertyValueCollection);
            return Execute(undoRequired);
        }

        /// <summary>
        /// Overrides the base entry point, so callers holding the base type also get the Reset and
        /// Execute cycle with undo requested.
        /// </summary>
        public override void DeleteHmiObject(IHmiObject hmiObject)
        {
            DeleteHmiObject(hmiObject, true);
        }

        /// <summary>
        /// Queues the deletion through the base builder and then executes it; this method hands no
        /// result back to its caller.
        /// </summary>
        public void DeleteHmiObject(IHmiObject hmiObject, bool undoRequired)
        {
            Reset();
            base.DeleteHmiObject(hmiObject);
            Execute(undoRequired);
        }

        /// <summary>
        /// As with the single delete, base-typed callers are routed into the executing overload
        /// with undo enabled.
        /// </summary>
        public override void DeleteHmiObjects(ArrayList hmiObjects)
        {
            DeleteHmiObjects(hmiObjects, true);
        }

        public void DeleteHmiObjects(ArrayList hmiObjects, bool undoRequired)
        {
            Reset();
            base.DeleteHmiObjects(hmiObjects);
            Execute(undoRequired);
        }

        /// <summary>
        /// Overridden so that creation through the base type also executes immediately with undo
        /// requested.
        /// </summary>
        public override ArrayList CreateHmiObjects(Type hmiObjectType,
            HmiObjectHandle parent, int count)
        {
            return CreateHmiObjects(hmiObjectType,
                parent, count, true);
        }

        public ArrayList CreateHmiObjects(Type hmiObjectType,
            HmiObjectHandle parent, int count,
            bool undoRequired)
        {
            ArrayList objecArrayList;

            Reset();
            // The list comes from the base builder before Execute runs and is returned unchanged
            // afterwards.
            objecArrayList = base.CreateHmiObjects(hmiObjectType, parent, count);
            Execute(undoRequired);

            return (objecArrayList);
        }

        public IHmiObject CreateHmiObject(Type hmiObjectType,
            HmiObjectHandle parent)
        {
            return CreateHmiObject(hmiObjectType,
                parent, true);
        }

        /// <summary>
        /// Reuses the multi-object creation with a count of 1 and hands back the first entry of the
        /// returned list.
        /// </summary>
        public IHmiObject CreateHmiObject(Type hmiObjectType,
            HmiObjectHandle parent, bool undoRequired)
        {
            ArrayList objectArray;
            IHmiObject hmiObject = null;
            Reset();
            objectArray = base.CreateHmiObjects(hmiObjectType, parent, 1);
            Execute(undoRequired);

            // Yields null when the list is null or empty, or when its first entry is not an
            // IHmiObject, because of the as cast.
            if ((objectArray != null) && (objectArray.Count > 0))
            {
                IEnumerator iterator = objectArray.GetEnumerator();
                if (iterator != null)
                {
                    // MoveNext must be called before Current is valid; the Count check above
                    // ensures there is a first entry to move to.
                    iterator.MoveNext();
                    hmiObject = iterator.Current as IHmiObject;

                }
            }

            return (hmiObject);
        }

        public IHmiObject CreateHmiObject(Type hmiObjectType, string name, string subtype,
            IDictionary initData, HmiObjectHandle parent, bool returnBase)
        {
            return CreateHmiObject(hmiObjectType, name, subtype,
                initData, parent, returnBase, true);
        }

        /// <summary>
        /// Works like the shorter single-object overload, but also passes name, subtype, initData
        /// and returnBase to the base builder; the first entry is extracted the same way.
        /// </summary>
        public IHmiObject CreateHmiObject(Type hmiObjectType,
            string name, string subtype, IDictionary initData,
            HmiObjectHandle parent, bool returnBase,
            bool undoRequired)
        {
            ArrayList objectArray;
            IHmiObject hmiObject = null;
            Reset();
            objectArray = base.CreateHmiObjects(hmiObjectType, name, subtype,
                initData, parent, returnBase, 1);
            Execute(undoRequired);

            if ((objectArray != null) && (objectArray.Count > 0))
            {
                IEnumerator iterator = objectArray.GetEnumerator();
                if (iterator != null)
                {
                    iterator.MoveNext();
                    hmiObject = iterator.Current as IHmiObject;

                }
            }

            return (hmiObject);
        }

        public ArrayList CreateHmiObjects(Type hmiObjectType,
            string name, string subtype, IDictionary initData,
            HmiObjectHandle parent, bool returnBase, 
            int count, bool undoRequired)
        {
            ArrayList objectArray;
            Reset();
            objectArray = base.CreateHmiObjects(hmiObjectType, name, subtype,
                initData, parent, returnBase, count);
            Execute(undoRequired);

            return (objectArray);
        }

        /// <summary>
        /// Overrides the base entry point so that base-typed callers reach the executing overload
        /// with undoRequired = true.
        /// </summary>
        public override ArrayList CreateHmiObjects(System.Type hmiObjectType, string name, string subtype,
            IDictionary initData, HmiObjectHandle parent, bool returnBase, int count)
        {
            return CreateHmiObjects(hmiObjectType, name, subtype,
                initData, parent, returnBase, count, true);
        }

        /// <summary>
        /// These three methods go through the CommandProcessor getter, which may load the processor
        /// on first use.
        /// </summary>
        public void StartMultiCommand(ICommand command, Siemens.Automation.Basics.MultiLanguageString title)
        {
            CommandProcessor.StartMultiCommand(command, title);
        }

        public void EndMultiCommand(ICommand command)
        {
            CommandProcessor.EndMultiCommand(command);
        }

        public void AbortMultiCommand(ICommand command)
        {
            CommandProcessor.AbortMultiCommand(command);
        }



        #endregion

        #region Protected Implementations

        /// <summary>
        /// Loads the processor on first read and caches it in the base property. If the working
        /// context or its DlcManager is missing, or the load does not yield an ICommandProcessor,
        /// the value stays null and the next read tries again.
        /// </summary>
        protected override ICommandProcessor CommandProcessor
        {
            get
            {
                if (base.CommandProcessor == null)
                {
                    // Load a command processor
                    if ((PeWorkingContext != null) && (PeWorkingContext.DlcManager != null))
                    {
                        // Loaded by class name with a default DlcVersion; the as cast turns an
                        // object of the wrong type into null instead of an exception.
                        base.CommandProcessor = PeWorkingContext.DlcManager.Load(
                            "Siemens.Automation.CommonServices.CommandProcessor", new DlcVersion()) as ICommandProcessor;
                    }
                }

                return base.CommandProcessor;
            }

            // Assigning a value skips the lazy load, since the getter only loads while the base
            // value is null.
            set
            {
                base.CommandProcessor = value;
            }
        }

        /// <summary>
        /// Uses the same lazy scheme as CommandProcessor, but takes the context from the
        /// ManagerContext of the loaded HmiObjectFactory. If no factory is obtained, null is
        /// returned and the load is retried on the next read.
        /// </summary>
        protected override IContext HmiContext
        {
            get
            {
                if (base.HmiContext == null)
                {
                    // Load a hmi context (if exsits)
                    if ((PeWorkingContext != null) && (PeWorkingContext.DlcManager != null))
                    {
                        IHmiObjectFactory hmiObjectFactory =
                            PeWorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as IHmiObjectFactory;

                        if (hmiObjectFactory != null)
                        {
                            base.HmiContext = hmiObjectFactory.ManagerContext;
                        }
                    }
                }

                return base.HmiContext;
            }

            // Assigning a value skips the factory lookup in the getter, since that lookup only
            // runs while the base value is null.
            set
            {
                base.HmiContext = value;
            }
        }

        #endregion

    }
}
