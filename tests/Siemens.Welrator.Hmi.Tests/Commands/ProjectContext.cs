using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Tests
{
    // Temporary: issue 11's ProjectContext replaces this file once merged.
    public sealed class ProjectContext : IDisposable
    {
        private readonly WorkingContext m_root;
        private readonly WorkingContext m_project;

        public ProjectContext()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_project = new WorkingContext(m_root, WorkingContextEnvironment.Project, null);
            m_root.AutoLoadDlcs();
            m_project.AutoLoadDlcs();
            Factory = (IHmiObjectFactory)m_project.DlcManager.FindCachedDlcs(
                new DlcLoadFilter { ServiceIds = new[] { HmiObjectConstants.hmiObjectFactoryId } }).Single();
        }

        public IWorkingContext WorkingContext { get { return m_project; } }
        public IHmiObjectFactory Factory { get; private set; }
        public IContext Context { get { return Factory.ManagerContext; } }

        public void Dispose()
        {
            m_project.Close();
            m_root.Close();
        }
    }
}
