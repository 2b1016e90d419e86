using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// This enum contains Integrity Check Results for checkSum sums.
    /// </summary>
    [PublicUse]
    public enum FileIntegrityResult
    {
        /// <summary>
        /// File not in MetaData file.
        /// </summary>
        NotInCatalog	= 0x02,	
        /// <summary>
        /// File sum matches with CheckSum.
        /// </summary>
        Valid			= 0x00,		
        /// <summary>
        /// File sum not mismatch with CheckSum.
        /// </summary>
        Invalid			= 0x01,	
        /// <summary>
        /// File found but MetaData file is missing or got currepts.
        /// </summary>
	    CorruptCatalog	= 0x03,	
    }
}
