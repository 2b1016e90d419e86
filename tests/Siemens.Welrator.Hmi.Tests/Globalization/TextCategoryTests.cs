using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Globalization
{
    // Job 46, text categories: a category is asked for by its HMI name in the project's store; the
    // host's type of that category must be known to the store.
    public class TextCategoryTests : IDisposable
    {
        private readonly WorkingContext m_Root;
        private readonly WorkingContext m_Project;
        private readonly ICoreContext m_Store;

        public TextCategoryTests()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_Project = new WorkingContext(m_Root, WorkingContextEnvironment.Project, null);
            m_Root.AutoLoadDlcs();
            m_Project.AutoLoadDlcs();
            m_Store = (ICoreContext)m_Project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
        }

        public void Dispose()
        {
            m_Project.Close();
            m_Root.Close();
        }

        [Fact]
        public void ACategoryUnderAWrongNameIsRefused()
        {
            var error = Assert.Throws<ArgumentException>(() => HmiTextCategoryService.GetCategory("HMICommentText", m_Store, null));
            Assert.Contains("HMICommentText", error.Message);
            Assert.Null(HmiTextCategoryService.GetCategoryWithoutForcedCreate("HMIRuntimeTC", m_Store, HmiTextHelper.GetNameService(m_Store), null));
        }
    }
}
