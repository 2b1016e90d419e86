using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;

namespace Siemens.Automation.Basics.MetaService
{
    /// <summary>
    /// Receives the events of reading meta files: meta accesses, opened streams and read files.
    /// </summary>
    internal interface IMetaServiceEventSourceLogger
    {
        void CreateMetaAccess(string serviceName);

        void DisposeMetaAccess(string serviceName);

        void OpenStream(string fileName, PlatformStream openedStream);

        void BeginReadPlatformStream(int count);

        void EndReadPlatformStream(int count);

        void BeginReadFile(FilePath relativeFilePath);

        void EndReadFile(FilePath relativeFilePath);
    }
}
