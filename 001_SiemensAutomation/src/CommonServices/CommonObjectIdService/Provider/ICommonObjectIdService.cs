using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    /// <summary>
    /// Specifies the read functions that could be used by a <see cref="ICommonObjectIdResolver"/> interface.
    /// </summary>
    [PublicUse]
    [CLSCompliant(false)]
    public interface ICommonObjectIdReader
    {
        #region Basic read functionality
        /// <summary>
        /// Read a byte.
        /// </summary>
        byte ReadByte();

        /// <summary>
        /// Read a signed 16 bit integer.
        /// </summary>
        short ReadInt16();

        /// <summary>
        /// Read an unsigned 16 bit integer.
        /// </summary>
        ushort ReadUInt16();

        /// <summary>
        /// Read a signed 32 bit integer.
        /// </summary>
        int ReadInt32();

        /// <summary>
        /// Read an unsigned 32 bit integer.
        /// </summary>
        uint ReadUInt32();

        /// <summary>
        /// Read a signed 64 bit integer.
        /// </summary>
        long ReadInt64();

        /// <summary>
        /// Read an unsigned 64 bit integer.
        /// </summary>
        ulong ReadUInt64();

        /// <summary>
        /// Read a native string.
        /// </summary>
        string ReadString();

        /// <summary>
        /// Read binary data.
        /// </summary>
        byte[] ReadBytes();

        /// <summary>
        /// Read a common object id (sub-id) potentially of other id format.
        /// </summary>
        CommonObjectId ReadId();

        /// <summary>
        /// Gets the corresponding common object id service that has initialized this reader.
        /// </summary>
        ICommonObjectIdService CommonObjectIdService { get; }
        #endregion
    }

    /// <summary>
    /// This reader extends the public reader with GUID reads, for use only with the GUID-based
    /// formats.
    /// </summary>
    [InternalUse]
    interface ICommonObjectIdReaderEx : ICommonObjectIdReader
    {
        #region Basic read functionality
        /// <summary>
        /// Check IsGuidBased before calling ReadGuid.
        /// </summary>
        bool IsGuidBased { get; }
        /// <summary>
        /// ReadGuid must be called in the same position where the writer called WriteGuid, because
        /// reading is sequential.
        /// </summary>
        Guid ReadGuid();
        #endregion
    }
}
