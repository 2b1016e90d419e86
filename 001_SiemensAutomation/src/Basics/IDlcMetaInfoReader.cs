using System.Collections.Generic;
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This is for internal cross assembly communication and not part of the public interface
    /// </summary>
    [InternalUse]
    interface IDlcMetaInfoReader
    {
        /// <summary>
        /// Returns one mutable meta info per DLC definition found in the stream.
        /// </summary>
        IEnumerable<IDlcMetaInfoInternal> ReadDlcMetaInfos(Stream metaStream);
    }
}
