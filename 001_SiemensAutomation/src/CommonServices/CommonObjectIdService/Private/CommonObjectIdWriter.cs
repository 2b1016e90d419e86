/*
 * Serialises id parts into a caller-supplied byte array at a moving offset. Numbers are written
 * little-endian, strings and byte arrays get a two-byte little-endian length prefix, and GUIDs are
 * copied raw. Every write first calls ValidateIdLength, which throws IdTooLongException when the
 * write would reach the end of the buffer or, while position validation is on, leave the window
 * set by EnablePositionValidation. Callers read and may set Offset to find where each part starts.
 * The static WriteCompressedUInt16 writes into any array without needing a writer.
 */
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ComponentContracts;
using System;
using System.Text;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// A stream oriented abstraction to Write into a byte-buffer.
    /// </summary>
    [Private]
    internal class CommonObjectIdWriter
        : ICommonObjectIdWriterEx

    {
        #region constants and fields
        private readonly byte[] m_Buffer;
        private readonly ICommonObjectIdService m_CommonObjectIdService;
        /// <summary>
        /// Index of the next byte to write; each write advances it by exactly the number of bytes
        /// it stored.
        /// </summary>
        private int m_Offset;

        /// <summary>
        /// Reduce performance overhead by simply checking size of entire buffer per default.
        /// </summary>
        private int m_HierarchyStartOffset;

        /// <summary>
        /// Reduce performance overhead by simply checking size of entire buffer per default.
        /// </summary>
        private int m_HierarchyEndOffset;

        /// <summary>
        /// Only stored and exposed through IsGuidBased; the writer's own encoding does not depend
        /// on it.
        /// </summary>
        private readonly bool m_IsGuidBased;
        #endregion

        internal CommonObjectIdWriter(
            byte[] buffer,
            int offset,
            ICommonObjectIdService commonObjectIdService,
            bool isGuidBased = false)
        {
            m_Buffer = buffer;
            m_Offset = offset;
            m_CommonObjectIdService = commonObjectIdService;
            // int.MinValue in the start offset marks hierarchy validation as off; the end offset
            // stays 0 until a window is set.
            m_HierarchyStartOffset = int.MinValue;
            m_IsGuidBased = isGuidBased;
        }

        #region ICommonObjectIdWriter implementation

        public void WriteByte(byte value)
        {
            ValidateIdLength(1);
            m_Buffer[m_Offset++] = value;
        }

        /// <summary>
        /// Little-endian, low byte first: -2 (0xFFFE) is written as FE FF. The signed and unsigned
        /// variants store the same bit pattern.
        /// </summary>
        public void WriteInt16(short value)
        {
            ValidateIdLength(2);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
        }

        public void WriteUInt16(ushort value)
        {
            ValidateIdLength(2);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
        }

        public void WriteInt32(Int32 value)
        {
            ValidateIdLength(4);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 16) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 24) & 0xFF);
        }

        public void WriteUInt32(UInt32 value)
        {
            ValidateIdLength(4);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 16) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 24) & 0xFF);
        }

        /// <summary>
        /// The shifts on a signed value are arithmetic, but masking each byte with 0xFF keeps the
        /// stored bytes equal to the two's-complement pattern; for example, -1 becomes eight FF
        /// bytes.
        /// </summary>
        public void WriteInt64(Int64 value)
        {
            ValidateIdLength(8);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 16) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 24) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 32) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 40) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 48) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 56) & 0xFF);
        }

        public void WriteUInt64(UInt64 value)
        {
            ValidateIdLength(8);
            m_Buffer[m_Offset++] = (byte)(value & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 8) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 16) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 24) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 32) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 40) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 48) & 0xFF);
            m_Buffer[m_Offset++] = (byte)((value >> 56) & 0xFF);
        }

        public void WriteString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The encoded size is measured and validated before the string is encoded into the
            // buffer. A prefix length above 65535 would be cut off in the two-byte field.
            int written = Encoding.UTF8.GetByteCount(value);

            ValidateIdLength(written + 2);

            // The prefix is written low byte first: a 300-byte encoding gives 2C 01, and the UTF-8
            // bytes follow at the new offset.
            m_Buffer[m_Offset++] = (byte)(written & 0xFF);
            m_Buffer[m_Offset++] = (byte)((written >> 8) & 0xFF);

            // The earlier ValidateIdLength covered the prefix plus the counted bytes, so GetBytes
            // has room; the offset is then advanced by that same count.
            Encoding.UTF8.GetBytes(value, 0, value.Length, m_Buffer, m_Offset);

            m_Offset += written;
        }

        /// <summary>
        /// Writes the array length as a two-byte prefix followed by the bytes; an empty array
        /// writes only 00 00.
        /// </summary>
        public void WriteBytes(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            int valueSize = value.Length;

            ValidateIdLength(valueSize + 2);

            m_Buffer[m_Offset++] = (byte)(valueSize & 0xFF);
            m_Buffer[m_Offset++] = (byte)((valueSize >> 8) & 0xFF);

            value.CopyTo(m_Buffer, m_Offset);

            m_Offset += valueSize;
        }

        public void WriteBytes(byte[] value, Int32 offset, Int32 valueSize)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            int length = value.Length;
            // Rejects a negative offset or size and any range running past the end of the source.
            // Because offset must be below the source length, an empty source array is rejected
            // even when valueSize is 0.
            if (length <= offset
                || valueSize + offset > length
                || offset < 0
                || valueSize < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            ValidateIdLength(valueSize + 2);

            m_Buffer[m_Offset++] = (byte)(valueSize & 0xFF);
            m_Buffer[m_Offset++] = (byte)((valueSize >> 8) & 0xFF);

            Array.Copy(value, offset, m_Buffer, m_Offset, valueSize);

            m_Offset += valueSize;
        }

        /// <summary>
        /// When the id compares equal to EmptyId, a zero-length block (two zero bytes) is written
        /// instead of reading its Data. Any other id is written as its length-prefixed Data.
        /// </summary>
        public void WriteId(CommonObjectId value)
        {
            if (value == CommonObjectId.EmptyId)
            {
                ((ICommonObjectIdWriter)this).WriteBytes(new byte[] { });
            }
            else
            {
                ((ICommonObjectIdWriter)this).WriteBytes(value.Data);
            }
        }

        public ICommonObjectIdService CommonObjectIdService
        {
            get { return m_CommonObjectIdService; }
        }

        public bool IsGuidBased
        {
            get { return m_IsGuidBased; }
        }

        /// <summary>
        /// Unlike WriteBytes, no length prefix is written: the 16 bytes from Guid.ToByteArray are
        /// copied as is, so a reader must already know a GUID comes next.
        /// </summary>
        public void WriteGuid(Guid value)
        {
            ValidateIdLength(16);

            Array.Copy(value.ToByteArray(), 0, m_Buffer, m_Offset, 16);

            m_Offset += 16;
        }
        #endregion

        /// <summary>
        /// Size encoding used in the final id. Values below 128 take one byte; larger ones store
        /// the low seven bits with the top bit set, then value &gt;&gt; 7. For example, 300 gives
        /// 0xAC (44 | 0x80) then 0x02. Returns the byte count so the caller can advance its offset;
        /// no bounds check is made here.
        /// </summary>
        internal static int WriteCompressedUInt16(byte[] buffer, int offset, ushort value)
        {
            if (value < 0x0080)
            {
                buffer[offset] = (byte)(value & 0xFF);
                return 1;
            }
            else
            {
                buffer[offset] = (byte)((value & 0x7F) | 0x80);
                buffer[offset + 1] = (byte)((value >> 7) & 0xFF);
                return 2;
            }
        }

        /// <summary>
        /// Settable so callers can reposition the writer. Position validation compares against this
        /// value, so moving it before the window start makes the next write throw.
        /// </summary>
        internal int Offset
        {
            get
            {
                return m_Offset;
            }
            set
            {
                m_Offset = value;
            }
        }

        /// <summary>
        /// Opens a window of count bytes starting at the current offset; later writes must stay
        /// within [start, start + count). For example, at offset 40 with count 10, a four-byte
        /// write at 48 would end at 52 and throw.
        /// </summary>
        internal void EnablePositionValidation(int count)
        {
            m_HierarchyStartOffset = m_Offset;
            m_HierarchyEndOffset = m_Offset + count;
        }

        /// <summary>
        /// Returns to checking only against the overall buffer length.
        /// </summary>
        internal void DisablePositionValidation()
        {
            m_HierarchyStartOffset = int.MinValue;
            m_HierarchyEndOffset = int.MaxValue;
        }

        /// <summary>
        /// offset is the position just after the intended write. The buffer check uses &gt;=, so a
        /// write ending exactly at the buffer end also throws: with a 65536-byte buffer, at most
        /// 65535 bytes can be written. The window check also catches an offset that has been moved
        /// before the window start.
        /// </summary>
        private void ValidateIdLength(int bytesToAdd)
        {
            var offset = m_Offset + bytesToAdd;

            // GetCommonObjectId are being validated against the total length of the buffer, the ResolverIdTable and the object context.
            if (offset >= m_Buffer.Length)
            {
                throw new IdTooLongException(
                   $"Overall CommonObjectId is limited to {m_Buffer.Length} bytes. A resolver tried to exceed this maximum.");
            }

            // For writing relative GetCommonObjectIds which need to fit into a certaint byte pattern we validate the hierarchy
            // which must be (equal or) shorter than the target buffer - the resolver Table size.
            if (m_HierarchyStartOffset != int.MinValue)
            {
                // make sure that we're in the allowed limits
                if (m_Offset < m_HierarchyStartOffset || offset > m_HierarchyEndOffset)
                {
                    throw new IdTooLongException(
                        "CommonObjectId hierarchy is limited to " + $"{(m_HierarchyEndOffset - m_HierarchyStartOffset)}" +
                        " bytes. A resolver tried to exceed this maximum. Allowed writer " +
                        $"position [{m_HierarchyStartOffset};{m_HierarchyEndOffset}[. Accessed position is " +
                        $"'{offset - 1}'");
                }
            }
        }
    }
}
