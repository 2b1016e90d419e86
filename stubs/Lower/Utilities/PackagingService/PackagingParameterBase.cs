// Stand-in for Siemens.Automation.Utilities.PackagingService.PackagingParameterBase of the host's packaging
// utilities: the options of reading or writing a package.
namespace Siemens.Automation.Utilities.PackagingService
{
    public class PackagingParameterBase
    {
        public bool IsPasswordProtected { get; set; }

        public string Password { get; set; }

        public bool IsDictionaryUsed { get; set; }

        public string Dictionary { get; set; }

        public bool ForWriting { get; set; }
    }
}
