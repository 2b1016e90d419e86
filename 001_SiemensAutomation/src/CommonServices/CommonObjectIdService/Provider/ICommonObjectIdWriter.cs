using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    /// <summary>
    /// Specifies the write functions that could be used by a <see cref="ICommonObjectIdSupport"/> interface.
    /// </summary>
    [PublicUse]
    [CLSCompliant(false)]
    public interface ICommonObjectIdWriter
    {
        #region Basic write functionality
        /// <summary>
        /// Write a byte.
        /// </summary>
        void WriteByte(byte value);

        /// <summary>
        /// Write a signed 16 bit integer.
        /// </summary>
        void WriteInt16(short value);

        /// <summary>
        /// Write an unsigned 16 bit integer.
        /// </summary>
        void WriteUInt16(ushort value);

        /// <summary>
        /// Write a signed 32 bit integer.
        /// </summary>
        void WriteInt32(int value);

        /// <summary>
        /// Write an unsigned 32 bit integer.
        /// </summary>
        void WriteUInt32(uint value);

        /// <summary>
        /// Write a signed 64 bit integer.
        /// </summary>
        void WriteInt64(long value);

        /// <summary>
        /// Write an unsigned 64 bit integer.
        /// </summary>
        void WriteUInt64(ulong value);

        /// <summary>
        /// Write a native string.
        /// </summary>
        void WriteString(string value);

        /// <summary>
        /// Write binary data.
        /// </summary>
        void WriteBytes(byte[] value);

        /// <summary>
        /// Write binary data.
        /// </summary>
        void WriteBytes(byte[] value, int offset, int size);

        /// <summary>
        /// Write a common object id (sub-id) potentially of other id format.
        /// </summary>
        void WriteId(CommonObjectId value);

        /// <summary>
        /// Gets the corresponding common object id service that has initialized this writer.
        /// </summary>
        ICommonObjectIdService CommonObjectIdService { get; }
        #endregion
    }

    /// <summary>
    /// This writer extends the public writer with GUID writes for the GUID-based formats.
    /// </summary>
    [InternalUse]
    interface ICommonObjectIdWriterEx : ICommonObjectIdWriter
    {
        #region Basic write functionality
        /// <summary>
        /// Check IsGuidBased before calling WriteGuid.
        /// </summary>
        bool IsGuidBased { get; }
        /// <summary>
        /// Values must be written in exactly the order the resolver reads them back, because the
        /// reader keeps no field names.
        /// </summary>
        void WriteGuid(Guid value);
        #endregion
    }
}
