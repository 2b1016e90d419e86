/*
 * Uses fresh temporary folders to check three things: how a project folder is laid out, when a
 * folder counts as holding a project, and that deleting a missing project leaves its parent and
 * siblings alone.
 */
using System;
using System.IO;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Project folders and starter files.
    public class ProjectFolderArchitectureTests
    {
        /// <summary>
        /// Only builds a unique path. Callers create the folder themselves when a test needs it to
        /// exist.
        /// </summary>
        private static string NewTempFolder() =>
            Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        [Fact]
        public void CreateStructureLaysOutTheProjectFolders()
        {
            string project = NewTempFolder();
            ProjectFolderArchitecture.CreateStructure(project);
            foreach (string folder in new[] { "System", "IM", "TMP", "AdditionalFiles", "UserFiles", "Logs" })
            {
                // The folder name is the assertion message, so a failure says which subfolder is
                // missing.
                Assert.True(Directory.Exists(Path.Combine(project, folder)), folder);
            }
        }

        [Fact]
        public void AFolderWithoutStarterFileHoldsNoProject()
        {
            // Slashes become backslashes, as the start hands paths over.
            string empty = Directory.CreateDirectory(NewTempFolder()).FullName.Replace('/', '\\');
            // The bool chooses between null and a ProjectPathException when the folder holds no
            // starter file.
            Assert.Null(StarterFileInfo.FromExistingPath(empty, false));
            Assert.ThrowsAny<ProjectPathException>(() => StarterFileInfo.FromExistingPath(empty, true));
        }

        [Fact]
        public void DeletingAProjectWhoseFolderIsGoneLeavesTheParentFolder()
        {
            string parent = Directory.CreateDirectory(NewTempFolder()).FullName;
            string otherProject = Directory.CreateDirectory(Path.Combine(parent, "Other")).FullName;
            ProjectFolderArchitecture.DeleteStructure(Path.Combine(parent, "Gone"));
            Assert.True(Directory.Exists(otherProject));
            // The temporary parent is removed recursively only after the check has run.
            Directory.Delete(parent, true);
        }
    }
}
