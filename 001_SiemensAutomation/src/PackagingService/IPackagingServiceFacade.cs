using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.PackagingService
{
    /// <summary>
    /// The packaging service facade interface provides read and write access to Simatic Engineering System 
    /// archiving sources <see cref="IPackagingService"/> and targets <see cref="IPackagingGenerator"/> 
    /// like files, directories and streams. 
    /// </summary>
    [PublicUse]
    [ImplementedBy(
      "Siemens.Automation.Basics",
      "Siemens.Automation.PackagingService.PackagingServiceFacade")]
    public interface IPackagingServiceFacade
    {
        /// <summary>
        /// Reads a SIMATIC Engineering System Package archive from a stream of the type <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The stream that contains the SIMATIC Engineering System Package archive.</param>
        /// <Example>
        /// <code source="..\..\src\Services\PackagingService\Test\PackagingServiceTest.cs" region="OpenProjectArchiveStream" language="csharp" />
        /// </Example>
        IPackagingService Open(Stream stream);

        /// <summary>
        /// Reads a SIMATIC Engineering System Package archive from a stream of the type <see cref="Stream"/>.This overload uses a
        /// specified <see cref="PackagingParameter"/>.
        /// </summary>
        /// <param name="stream">The stream that contains the SIMATIC Engineering System Package archive.</param>
        /// <param name="parameter">A set of parameters in <see cref="PackagingParameter"/> that influence the read process.</param>
        IPackagingService Open(Stream stream, PackagingParameter parameter);

        /// <summary> 
        /// Reads a SIMATIC Engineering System Package archive from the directory <see cref="string"/>.
        /// </summary>
        /// <param name="directory">The directory that contains the SIMATIC Engineering System Package archive.</param>
        /// <Example>
        /// <code source="..\..\src\Services\PackagingService\Test\PackagingServiceTest.cs" region="OpenProjectArchiveDir" language="csharp" />
        /// </Example>
        IValidatingPackagingService Open(string directory);

        /// <summary> 
        /// Reads a SIMATIC Engineering System Package archive from the file <see cref="string"/>.
        /// </summary>
        /// <param name="file">The file that contains the SIMATIC Engineering System Package archive.</param>
        PlatformStream OpenFile(string file);

        /// <summary>
        /// Writes a SIMATIC Engineering System Package archive from a stream of the type <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The stream that should be written to.</param>
        /// <Example>
        /// <code source="..\..\src\Services\PackagingService\Test\PackagingServiceTest.cs" region="CreateProjectArchiveStream" language="csharp" />
        /// </Example>
        IPackagingGenerator Create(Stream stream);

        /// <summary>
        /// Writes a SIMATIC Engineering System Package archive from a stream of the type <see cref="Stream"/>.
        /// This overload uses a specified <see cref="PackagingParameter"/>.
        /// </summary>
        /// <param name="stream">The stream that should be written to.</param>
        /// <param name="parameter">A set of parameters in <see cref="PackagingParameter"/> that influence the write process.</param>
        IPackagingGenerator Create(Stream stream, PackagingParameter parameter);
    }
}
