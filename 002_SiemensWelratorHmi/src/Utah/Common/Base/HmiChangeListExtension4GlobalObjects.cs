/*
 * Turns object-model notifications into change-list entries: creation of textual references,
 * closing of textual references, deletion and attribute changes. For each affected core object it
 * walks the back references, maps each one to a target through
 * HmiObjectConstants.GetTargetFromCoreObject, and posts one entry per distinct target to the
 * IChangeListRouter resolved from the working context. Attach must run before any hook fires,
 * because every path reads m_WorkingContext, and Detach clears it again. The factory returns this
 * same instance for every core object, so m_CoreObject holds whichever value was set last.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using Siemens.Automation;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.ObjectFrame.ChangeList;
    using Siemens.Automation.ObjectFrame.Events;
    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.Welrator.Hmi;
    using Siemens.Welrator.Hmi.Global.BL.Common.ChangeList;
    using Siemens.Welrator.Hmi.Utah.Common.Services;
    using System;
    using System.Collections.Generic;

    public sealed class HmiChangeListExtension4GlobalObjects : IDlc, IBusinessLogicObjectFactory, IBusinessLogicObject, ICloseTextualReferenceHook, ICoreHook, IDeletingHook, IObjectChangedHook, IRealListener
    {
        /// <summary>
        /// Set by Attach and cleared by Detach; used to resolve the router and to load the core
        /// context.
        /// </summary>
        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// One field shared by all core objects, since the factory hands out this single instance.
        /// </summary>
        private ICoreObject m_CoreObject;

        private HmiChangeListExtension4GlobalObjects()
        {
        }

        PreDetachResults IDlc.CanUnload =>
            PreDetachResults.CanClose;

        string IDlc.ClassName =>
            base.GetType().FullName;

        IWorkingContext IDlc.WorkingContext =>
            this.m_WorkingContext;

        ICoreObject IBusinessLogicObject.CoreObject
        {
            get
            {
                return this.m_CoreObject;
            }
            set
            {
                this.m_CoreObject = value;
            }
        }

        /// <summary>
        /// Rejects a null context and otherwise always reports success.
        /// </summary>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            this.m_WorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Returns null, so no copy is made for another working context.
        /// </summary>
        IDlc IDlc.Clone(IWorkingContext workingContext) =>
            null;

        void IDlc.Detach()
        {
            this.m_WorkingContext = null;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        /// <summary>
        /// Ignores coreObject and serviceCookie and returns the shared instance.
        /// </summary>
        IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie) =>
            this;

        /// <summary>
        /// Handles only "TRefCreated" events whose args are PEEventProxyEventArgs with a non-null
        /// AffectedObjects. The change types must equal exactly Created or Created|Aggregated, so
        /// any combination with another flag is ignored.
        /// </summary>
        void IRealListener.HandleEvent(string eventId, object sender, EventArgs args)
        {
            if (eventId == "TRefCreated")
            {
                PEEventProxyEventArgs args2 = args as PEEventProxyEventArgs;
                if ((args2 != null) && (args2.AffectedObjects != null))
                {
                    if ((args2.ModelChangeTypes == (ModelChangeTypes.Created | ModelChangeTypes.Aggregated)) || (args2.ModelChangeTypes == ModelChangeTypes.Created))
                    {
                        // The core context is loaded by name on each event; if it does not resolve
                        // to ICoreContext, nothing is recorded.
                        ICoreContext coreContext = this.m_WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext") as ICoreContext;
                        if (coreContext != null)
                        {
                            foreach (ObjectId id in args2.AffectedObjects)
                            {
                                ICoreObject objectToBeChanged = coreContext.LookupInstance(id);
                                // Created|Aggregated records CreateAggregation, while plain
                                // Created records Modify; a null lookup result is skipped by
                                // UpdateChangeList.
                                if (args2.ModelChangeTypes == (ModelChangeTypes.Created | ModelChangeTypes.Aggregated))
                                {
                                    this.UpdateChangeList(objectToBeChanged, null, ChangeType.CreateAggregation);
                                }
                                else
                                {
                                    this.UpdateChangeList(objectToBeChanged, null, ChangeType.Modify);
                                }
                            }
                        }
                    }
                }
            }
        }

        void ICloseTextualReferenceHook.OnCloseTextualReference(ICoreObject tref, ICoreObject closingObject)
        {
            if ((tref != null) && (closingObject != null))
            {
                IList<ICoreObject> list = new List<ICoreObject>();
                // Walks the back references of closingObject, but each entry names tref as the
                // changed object, with SpecialChange and no hints.
                foreach (ICoreObject backReference in closingObject.BackReferences())
                {
                    ICoreObject target = HmiObjectConstants.GetTargetFromCoreObject(backReference);
                    if ((target != null) && !list.Contains(target))
                    {
                        this.m_WorkingContext.DlcResolver.Get<IChangeListRouter>(typeof(IChangeListRouter).FullName).AddChangeListEntry(tref, target, ChangeType.SpecialChange, new string[0]);
                        list.Add(target);
                    }
                }
            }
        }

        void IDeletingHook.OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext)
        {
            this.UpdateChangeList(objectToDelete, null, ChangeType.Delete);
        }

        /// <summary>
        /// Uses eventArg.Object rather than changedObject, and passes the attribute name as the
        /// hint, so "Environment" and "ModifiedTime" changes are filtered out downstream.
        /// </summary>
        void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArg)
        {
            if (eventArg == null)
            {
                throw new ArgumentNullException("eventArg");
            }
            this.UpdateChangeList(eventArg.Object, eventArg.Attribute, ChangeType.ModifyAttribute);
        }

        void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs[] eventArgs)
        {
            if (eventArgs == null)
            {
                throw new ArgumentNullException("eventArgs");
            }
            // Each argument is recorded on its own, producing entries per object and attribute in
            // array order.
            foreach (Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArgs2 in eventArgs)
            {
                this.UpdateChangeList(eventArgs2.Object, eventArgs2.Attribute, ChangeType.ModifyAttribute);
            }
        }

        private void UpdateChangeList(ICoreObject coreObject, string hint, ChangeType changeType)
        {
            // Skips the object when it is null, has no context or environment root, when that root
            // is being deleted, or when the hint is "Environment" or "ModifiedTime".
            if (((coreObject != null) && (coreObject.Context != null)) && ((coreObject.Context.EnvironmentRootObject != null) && !coreObject.Context.EnvironmentRootObject.IsDeleting)
                && (hint != "Environment") && (hint != "ModifiedTime"))
            {
                IList<ICoreObject> list = new List<ICoreObject>();
                foreach (ICoreObject backReference in coreObject.BackReferences())
                {
                    ICoreObject currentTarget = HmiObjectConstants.GetTargetFromCoreObject(backReference);
                    // The list prevents duplicate entries per call. For example, three back
                    // references resolving to targets A, A and B produce two entries, one for A
                    // and one for B.
                    if ((currentTarget != null) && !list.Contains(currentTarget))
                    {
                        IChangeListRouter router = this.m_WorkingContext.DlcResolver.Get<IChangeListRouter>(typeof(IChangeListRouter).FullName);
                        // A non-null hint travels as a one-element array, and a null hint as an
                        // empty array.
                        if (hint != null)
                        {
                            router.AddChangeListEntry(coreObject, currentTarget, changeType, new string[] { hint });
                        }
                        else
                        {
                            router.AddChangeListEntry(coreObject, currentTarget, changeType, new string[0]);
                        }
                        list.Add(currentTarget);
                    }
                }
            }
        }
    }
}
