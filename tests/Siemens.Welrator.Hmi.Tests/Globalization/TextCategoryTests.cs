/*
 * Each test gets fresh application and project working contexts from the constructor, and xUnit
 * disposes them after the test. The project's object store is loaded from the project context.
 * Every category in these tests is created there and looked up there. A category is asked for by
 * its HMI name, such as "HMICommentTC". Its store name ("HMI comment") is read back, and asking
 * again must return the same object. The factory is also called directly to show how a repeated
 * name is made unique.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Globalization
{
    // Text categories: a category asked for by its HMI name is created once in the project's
    // store (as the host's type of that category) and found again by that name.
    public class TextCategoryTests : IDisposable
    {
        private readonly WorkingContext m_Root;
        private readonly WorkingContext m_Project;
        /// <summary>
        /// Loaded from the project context, not the root, so categories land in the project's
        /// store.
        /// </summary>
        private readonly ICoreContext m_Store;

        public TextCategoryTests()
        {
            // Called before any working context is built, the same order the other fixtures here
            // keep.
            AssemblyHelper.InitializeAssemblyResolver();
            m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_Project = new WorkingContext(m_Root, WorkingContextEnvironment.Project, null);
            // The parent's DLCs are loaded before the child's, and both before the store is loaded
            // from the project's DLC manager.
            m_Root.AutoLoadDlcs();
            m_Project.AutoLoadDlcs();
            m_Store = (ICoreContext)m_Project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
        }

        public void Dispose()
        {
            // Closes child before parent, the reverse of construction.
            m_Project.Close();
            m_Root.Close();
        }

        [Fact]
        public void ACategoryIsCreatedInTheStoreAndFoundByName()
        {
            ICoreObject category = HmiTextCategoryService.GetCategory("HMICommentTC", m_Store, null);

            Assert.Equal("HMI comment", category.GetAttributeSet<ICoreAttributes>().Name);
            Assert.Equal("HMICommentTC", HmiTextCategoryService.GetCategoryNameFromCoreTextCategory(category));
            // A second request by the same HMI name must not create a second category.
            Assert.Same(category, HmiTextCategoryService.GetCategory("HMICommentTC", m_Store, null));
            // Found here by its store name, not its HMI name.
            Assert.Same(category, HmiTextCategoryService.GetCategoryFromTarget(m_Store, null, "HMI comment", string.Empty));

            ICoreObject alarm = HmiTextCategoryService.GetCategory("AlarmTC_2", m_Store, null);
            Assert.NotSame(category, alarm);
            Assert.Equal("AlarmTC_2", HmiTextCategoryService.GetCategoryNameFromCoreTextCategory(alarm));
        }

        [Fact]
        public void ACategoryCreatedAgainGetsAUniqueNameAndTheRuntimeCategoryIsKnownByItsHmiName()
        {
            ICoreObject alarm = HmiTextCategoryService.GetCategory("AlarmTC_2", m_Store, null);
            // Worked example: made again with "Alarm" and "2", the object is named "Alarm_1"; made
            // with "3", it keeps the plain "Alarm".
            ICoreObject again = HmiTextCategoryFactory.Create(m_Store, m_Store.EnvironmentRootObject, alarm.GetObjectType(), "Alarm", "2", false);
            ICoreObject other = HmiTextCategoryFactory.Create(m_Store, m_Store.EnvironmentRootObject, alarm.GetObjectType(), "Alarm", "3", false);

            Assert.Equal("Alarm_1", again.GetAttributeSet<ICoreAttributes>().Name);
            Assert.Equal("Alarm", other.GetAttributeSet<ICoreAttributes>().Name);
            Assert.True(HmiTextCategoryService.IsRuntimeTextCategoryHmiName("HMIRuntimeTC"));
            Assert.False(HmiTextCategoryService.IsRuntimeTextCategoryHmiName("HMICommentTC"));
        }

        [Fact]
        public void ACategoryUnderAWrongNameIsRefused()
        {
            // An HMI name that is not a known category name throws, and the message names it.
            var error = Assert.Throws<ArgumentException>(() => HmiTextCategoryService.GetCategory("HMICommentText", m_Store, null));
            Assert.Contains("HMICommentText", error.Message);
            // Without forced creation, a category not yet in the store comes back as null.
            Assert.Null(HmiTextCategoryService.GetCategoryWithoutForcedCreate("HMIRuntimeTC", m_Store, HmiTextHelper.GetNameService(m_Store), null));
        }
    }
}
