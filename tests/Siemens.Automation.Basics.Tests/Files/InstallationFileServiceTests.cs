using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.FileService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class InstallationFileServiceTests
    {
        private static FilePath Installed(string relativePath)
        {
            return FilePath.CreateFilePath(FileServiceStrategy.Installation, relativePath);
        }

        [Fact]
        public void Installation_files_are_listed_read_copied_and_moved()
        {
            IFileService service = FileServiceFacade.FileService;

            // Installation paths are relative to the installation folder.
            var listed = service.GetFiles(Installed(Path.Combine("Meta", "Global")), "*.xml").Select(f => Path.GetFileName(f.RelativePath)).ToList();
            Assert.Contains("Automation-Global-DeploymentIdentifier.xml", listed);

            using (var reader = new StreamReader(service.ReadFile(Installed(Path.Combine("Data", "VersionService", "VersionInfo.xml")))))
            {
                Assert.Contains("EditionVersionInfo", reader.ReadToEnd());
            }

            // A unique folder name keeps reruns and parallel runs from colliding.
            var folder = "files-test-" + Guid.NewGuid().ToString("N");
            service.CreateDirectory(Installed(folder));
            try
            {
                var original = Installed(Path.Combine(folder, "a.txt"));
                using (var stream = service.WriteFile(original))
                {
                    // One byte is written, so the moved copy must have a size of 1.
                    stream.WriteByte(7);
                }

                var copy = Installed(Path.Combine(folder, "b.txt"));
                var moved = Installed(Path.Combine(folder, "c.txt"));
                service.CopyFile(original, copy, false);
                // After the copy and move, the original stays, the copy is gone and the moved file
                // holds the byte.
                service.MoveFile(copy, moved);

                Assert.True(service.ExistsFile(original));
                Assert.False(service.ExistsFile(copy));
                Assert.Equal(1, service.GetFileSize(moved));
            }
            finally
            {
                // The folder and its files are removed even if an assertion fails.
                service.DeleteDirectory(Installed(folder));
            }
        }

        [Fact]
        public void A_move_between_areas_and_a_missing_file_are_refused()
        {
            IFileService service = FileServiceFacade.FileService;

            // A file cannot be moved between the installation and temp areas.
            Assert.Throws<InvalidOperationException>(() => service.MoveFile(Installed("a.txt"), FilePath.CreateFilePath(FileServiceStrategy.Temp, "a.txt")));
            Assert.False(service.ExistsFile(Installed("missing.txt")));
            // ThrowsAny also accepts FileNotFoundException and other subclasses of IOException.
            Assert.ThrowsAny<IOException>(() => service.ReadFile(Installed("missing.txt")));
        }
    }
}
