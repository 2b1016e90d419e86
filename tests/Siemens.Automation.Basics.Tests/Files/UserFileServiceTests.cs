/*
 * Exercises the user file service in a fresh temp folder for each test, with files created through
 * a writeable directory. One test lets a blocking FileStream go after the first attempt, so the
 * retry helper's second attempt succeeds. Another keeps the file locked, so the helper gives up
 * with a FileSystemException whose inner exception carries the sharing-violation code and the
 * path. The last maps a missing file and a duplicate create to their typed exceptions. Dispose
 * deletes the folder with its contents.
 */
using System;
using System.IO;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.FileService.Robustness;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions;
using FileNotFoundException = Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions.FileNotFoundException;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class UserFileServiceTests : IDisposable
    {
        /// <summary>
        /// The dashless GUID gives each test instance a folder of its own.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "files-tests-" + Guid.NewGuid().ToString("N"));

        public UserFileServiceTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private IWriteableFile CreateUserFile(string name)
        {
            // The tests open the file by DiagnosticsPath right after this, so CreateFile is
            // expected to create it on disk.
            return FileServiceFacade.UserFileService.GetDirectoryForWrite(m_Folder).CreateFile(name);
        }

        [Fact]
        public void A_user_file_write_is_retried_after_a_sharing_violation()
        {
            var file = CreateUserFile("shared.txt");
            // With FileShare.None, every other open of the file fails with a sharing violation
            // while this stream stays open.
            var blocker = new FileStream(file.DiagnosticsPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            int attempts = 0;

            using (var stream = FileSystemExceptionHandler.TryFunctionWithRetry(() =>
            {
                // The other writer lets go after the first attempt has failed.
                if (++attempts == 2)
                {
                    blocker.Dispose();
                }
                // The first call fails on the lock and the helper retries. The second call runs
                // after the blocker has been disposed.
                return file.OpenWrite();
            }, file.DiagnosticsPath))
            {
                stream.WriteByte(42);
            }

            // Exactly one retry was needed.
            Assert.Equal(2, attempts);
            Assert.Equal(new byte[] { 42 }, File.ReadAllBytes(file.DiagnosticsPath));
        }

        [Fact]
        public void A_user_file_write_gives_up_when_the_file_stays_in_use()
        {
            var file = CreateUserFile("locked.txt");
            int attempts = 0;
            // The lock is held through the whole retry sequence, so every attempt fails.
            using (new FileStream(file.DiagnosticsPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var e = Assert.Throws<FileSystemException>(() => FileSystemExceptionHandler.TryFunctionWithRetry(() =>
                {
                    attempts++;
                    return file.OpenWrite();
                }, file.DiagnosticsPath));

                var cause = Assert.IsType<SharingViolationException>(e.InnerException);
                Assert.Equal(WinIOErrors.SharingViolation, cause.ErrorCode);
                Assert.Equal(file.DiagnosticsPath, cause.Path);
                // The reason text names the locked file.
                Assert.Contains("locked.txt", e.Reason.ToString());
            }

            // The first try and three retries of the default decision.
            Assert.Equal(4, attempts);
        }

        [Fact]
        public void An_IOException_with_a_Win32_code_becomes_its_typed_exception()
        {
            var writeable = FileServiceFacade.UserFileService.GetDirectoryForWrite(m_Folder);
            var file = writeable.CreateFile("gone.txt");
            // The file object remains after its file on disk is deleted, so OpenWrite meets a
            // missing file.
            File.Delete(file.DiagnosticsPath);

            // FileNotFoundException here is the alias for the file service's own exception type,
            // not the System.IO one.
            var missing = Assert.Throws<FileNotFoundException>(() => file.OpenWrite());
            Assert.Equal(WinIOErrors.FileNotFound, missing.ErrorCode);
            Assert.Equal(file.DiagnosticsPath, missing.Path);

            writeable.CreateFile("twice.txt");
            // A second CreateFile with an existing name throws instead of overwriting the file.
            Assert.Throws<Basics.FileService.Robustness.Exceptions.Recoverable.CouldNotCreateFileException>(() => writeable.CreateFile("twice.txt"));
        }
    }
}
