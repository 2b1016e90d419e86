// Stand-in for the host's DLCs of the object model: "Siemens.Automation.ObjectFrame.CorePersistence"
// (one per project: the persistence and the types it knows, also the ICorePersistence service of its
// working context), "Siemens.Automation.ObjectFrame.CoreContext"
// (the store of one working context, opened in that persistence), "Siemens.Automation.ObjectFrame.NameService"
// and "Siemens.Automation.CommonServices.CoreContextHandler", which WorkingContext.AutoLoadDlcs loads in
// every working context outside the application: it opens the working context's store and gives the
// project's packages (the stand-in project has none). Business logic factories are DLCs of the
// store's working context.
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.NameService;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Host objects know the working context of their store.</summary>
    public partial class CoreObject : IWorkingContextProvider
    {
        public IWorkingContext WorkingContext
        {
            get { var provider = Store as IWorkingContextProvider; return provider == null ? null : provider.WorkingContext; }
        }
    }

    /// <summary>The persistence of a project.</summary>
    public sealed class CorePersistenceDlc : CorePersistence, IDlc, IWorkingContextProvider
    {
        public const string ServiceId = "Siemens.Automation.ObjectFrame.CorePersistence";

        public CorePersistenceDlc() : base(null) { }

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            WorkingContext = workingContext;
            Name = workingContext.Scope;
            // The persistence is a service of its working context, as the code asks for it there.
            workingContext.AddService(typeof(ICorePersistence), this);
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }

    /// <summary>The store of one working context, opened in its project's persistence.</summary>
    public sealed class CoreContextDlc : CoreContext, IDlc, IWorkingContextProvider
    {
        public const string ServiceId = "Siemens.Automation.ObjectFrame.CoreContext";

        /// <summary>The type of the environment root object every store creates.</summary>
        public const string EnvironmentRootTypeName = "Siemens.Automation.ObjectFrame.EnvironmentRoot";

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            WorkingContext = workingContext;
            var persistence = workingContext.DlcManager.Load(CorePersistenceDlc.ServiceId) as CorePersistenceDlc;
            if (persistence == null) { throw new InvalidOperationException("No core persistence for " + workingContext.WorkingContextEnvironment); }
            Open(EnvironmentTypeOf(workingContext.WorkingContextEnvironment), null, persistence);
            BusinessLogicFactoryResolver = serviceId => workingContext.DlcManager.Load(serviceId) as IBusinessLogicObjectFactory;
            var rootType = MetaSystem.GetObjectType(EnvironmentRootTypeName) ?? RegisterEnvironmentRootType();
            EnvironmentRootObject = CreateInstance(rootType, null);
            return true;
        }

        /// <summary>The environment root is a data container: its children are its (text) categories too.</summary>
        private Siemens.Automation.ObjectFrame.Meta.IObjectTypeInfo RegisterEnvironmentRootType()
        {
            Siemens.Automation.ObjectFrame.Meta.IObjectTypeInfo container = MetaSystem.GetObjectType(CoreDataContainer.FullName) ?? MetaSystem.RegisterObjectType(CoreDataContainer.FullName, null);
            if (container.GetRelation("Categories") == null) { MetaSystem.RegisterRelation(container, "Categories", null, Siemens.Automation.ObjectFrame.Meta.Cardinality.Many, Siemens.Automation.ObjectFrame.Meta.RelationRole.OwnerChildren); }
            var rootType = (Siemens.Automation.ObjectFrame.Meta.ObjectTypeInfo)MetaSystem.RegisterObjectType(EnvironmentRootTypeName, container);
            rootType.ChildrenRelation = "Categories";
            return rootType;
        }

        private static EnvironmentType EnvironmentTypeOf(WorkingContextEnvironment environment)
        {
            switch (environment)
            {
                case WorkingContextEnvironment.Project: return EnvironmentType.Project;
                case WorkingContextEnvironment.Library: return EnvironmentType.Library;
                case WorkingContextEnvironment.LibraryElement: return EnvironmentType.LibraryElement;
                case WorkingContextEnvironment.Persistence: return EnvironmentType.Persistence;
                default: return EnvironmentType.Unknown;
            }
        }

        public void PostAttach() { }
        public void PreDetach() { }

        public void Detach()
        {
            Close();
            WorkingContext = null;
        }

        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }

    /// <summary>Opens the store of each working context outside the application.</summary>
    public sealed class CoreContextHandler : Siemens.Stubs.Upper.StandInDlc, IProjectPackages
    {
        public const string ServiceId = "Siemens.Automation.CommonServices.CoreContextHandler";

        private readonly List<string> m_packages = new List<string>();

        /// <summary>The option packages of the project; the stand-in project uses none.</summary>
        public IList<string> PackagesName { get { return m_packages; } }

        public override bool Attach(IWorkingContext workingContext)
        {
            base.Attach(workingContext);
            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Persistence)
            {
                return workingContext.DlcManager.Load(CoreContextDlc.ServiceId) is ICoreContext;
            }
            return workingContext.DlcManager.Load(CorePersistenceDlc.ServiceId) is ICorePersistence;
        }
    }
}

namespace Siemens.Automation.ObjectFrame.NameService
{
    /// <summary>The name service as a DLC.</summary>
    public sealed class NameServiceDlc : CoreNameService, IDlc
    {
        public const string ServiceId = "Siemens.Automation.ObjectFrame.NameService";

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }
}
