/*
 * Tests IFileService on paths in the Installation area. One test uses the facade's service against
 * files that must exist in the installation and writes into a scratch folder it removes
 * afterwards. Another builds FileServiceImpl over a DynamicAccess rooted in a temp folder, with a
 * DirectoryMapper that maps a nested virtual directory onto a flat real one. The last checks that
 * a cross-area move and a missing file are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.FileService.Private;
using Siemens.Automation.Utilities.DynamicConfiguration;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class InstallationFileServiceTests
    {
        /// <summary>
        /// Builds a path relative to the Installation area.
        /// </summary>
        private static FilePath Installed(string relativePath)
        {
            return FilePath.CreateFilePath(FileServiceStrategy.Installation, relativePath);
        }

        [Fact]
        public void Installation_files_are_listed_read_copied_and_moved()
        {
            IFileService service = FileServiceFacade.FileService;

            var listed = service.GetFiles(Installed(Path.Combine("Meta", "Global")), "*.xml").Select(f => Path.GetFileName(f.RelativePath)).ToList();
            Assert.Contains("Automation-Global-DeploymentIdentifier.xml", listed);

            using (var reader = new StreamReader(service.ReadFile(Installed(Path.Combine("Data", "VersionService", "VersionInfo.xml")))))
            {
                Assert.Contains("EditionVersionInfo", reader.ReadToEnd());
            }

            // A GUID-based folder name keeps runs apart, and the finally block removes the folder
            // even when an assertion fails.
            var folder = "files-test-" + Guid.NewGuid().ToString("N");
            service.CreateDirectory(Installed(folder));
            try
            {
                var original = Installed(Path.Combine(folder, "a.txt"));
                using (var stream = service.WriteFile(original))
                {
                    stream.WriteByte(7);
                }

                var copy = Installed(Path.Combine(folder, "b.txt"));
                var moved = Installed(Path.Combine(folder, "c.txt"));
                service.CopyFile(original, copy, false);
                service.MoveFile(copy, moved);

                // The copy leaves the original in place, the move removes its source, and the
                // moved file keeps the single byte written.
                Assert.True(service.ExistsFile(original));
                Assert.False(service.ExistsFile(copy));
                Assert.Equal(1, service.GetFileSize(moved));
            }
            finally
            {
                service.DeleteDirectory(Installed(folder));
            }
        }

        [Fact]
        public void A_mapped_directory_and_its_file_are_found()
        {
            // A unique temp root holding flat/a.txt, deleted with all its contents in the finally
            // block.
            string root = Path.Combine(Path.GetTempPath(), "files-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "flat"));
            File.WriteAllText(Path.Combine(root, "flat", "a.txt"), "a");
            try
            {
                var access = new DynamicAccess(root);
                // Maps the virtual path nested/dir onto the real folder flat; the same
                // DynamicAccess fills all three access roles.
                var mapper = new DirectoryMapper(access, access, access, new List<PathCollector> { new PathCollector(Path.Combine("nested", "dir"), "flat") });
                IFileService service = new FileServiceImpl(access, access, access, mapper);
                Assert.True(service.ExistsDirectory(Installed(Path.Combine("nested", "dir"))));
                // A file under the mapped directory resolves to its real location in flat.
                Assert.Equal(Path.Combine(root, "flat", "a.txt"), service.GetAbsolutePath(Installed(Path.Combine("nested", "dir", "a.txt"))));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void A_move_between_areas_and_a_missing_file_are_refused()
        {
            IFileService service = FileServiceFacade.FileService;

            // A move from the Installation area into the Temp area throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => service.MoveFile(Installed("a.txt"), FilePath.CreateFilePath(FileServiceStrategy.Temp, "a.txt")));
            Assert.False(service.ExistsFile(Installed("missing.txt")));
            // ThrowsAny also accepts IOException subclasses, whichever one a missing file raises.
            Assert.ThrowsAny<IOException>(() => service.ReadFile(Installed("missing.txt")));
        }
    }
}
