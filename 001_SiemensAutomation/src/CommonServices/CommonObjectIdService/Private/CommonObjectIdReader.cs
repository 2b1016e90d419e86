using System;
using System.Text;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Class to sequentially read data from an CommonObjectId.
    /// </summary>
    [Private]
    internal class CommonObjectIdReader : ICommonObjectIdReaderEx
    {
        private const int c_GuidLength = 16;

        private readonly byte[] m_Buffer;
        private readonly ICommonObjectIdService m_CommonObjectIdService;
        private int m_Offset;

        /// <summary>
        /// These two values record the data hierarchy itself. If a resolver calls one of the read methods the result is checked against the parameters set.
        /// This way the same invariants are applied to the main CommonObjectId itself as well as to each resolver data structure inside it.
        /// </summary>
        private int m_HierarchyStartOffset;
        /// <summary>
        /// Start 0 and end Int32.MaxValue mean the whole buffer is allowed until a resolver narrows
        /// the window.
        /// </summary>
        private int m_HierarchyEndOffset;

        private bool m_IsGuidBased;

        /// <summary>
        /// Initializes a new instance of the CommonObjectIdReader class.
        /// </summary>
        /// <param name="buffer">The data buffer to read from.</param>
        /// <param name="commonObjectIdService">The common object Id service to help resolve nested common object ids</param>
        internal CommonObjectIdReader(byte[] buffer, ICommonObjectIdService commonObjectIdService)
        {
            m_Buffer = buffer;
            m_CommonObjectIdService = commonObjectIdService;
            m_Offset = 0;
            m_HierarchyStartOffset = 0;
            // Bounds here do not cover the buffer length, so reading past the array end fails with
            // the runtime's own exception.
            m_HierarchyEndOffset = Int32.MaxValue;
            // Turn off compare for backward compatibility.
            m_IsGuidBased = false;
        }

        /// <summary>
        /// Reads a byte from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next byte.</returns>
        public byte ReadByte()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.ByteLength);

            return (m_Buffer[m_Offset++]);
        }

        /// <summary>
        /// Reads a signed 16 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public Int16 ReadInt16()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.Int16Length);

            Int16 result = BitConverter.ToInt16(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int16Length;
            return result;
        }

        /// <summary>
        /// Reads an unsigned 16 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public UInt16 ReadUInt16()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.UInt16Length);

            UInt16 result = BitConverter.ToUInt16(m_Buffer, m_Offset);
            // Int16Length and UInt16Length are used interchangeably; both advance the offset by
            // the same width.
            m_Offset += CommonObjectIdSerializer.Int16Length;
            return result;
        }

        /// <summary>
        /// Reads a signed 32 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public Int32 ReadInt32()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.Int32Length);

            Int32 result = BitConverter.ToInt32(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int32Length;
            return result;
        }

        /// <summary>
        /// Reads an unsigned 32 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public UInt32 ReadUInt32()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.UInt32Length);

            UInt32 result = BitConverter.ToUInt32(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int32Length;
            return result;
        }

        /// <summary>
        /// Reads a signed 64 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public Int64 ReadInt64()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.Int64Length);

            Int64 result = BitConverter.ToInt64(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int64Length;
            return result;
        }

        /// <summary>
        /// Reads an unsigned 64 bit integer from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next integer.</returns>
        public UInt64 ReadUInt64()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.UInt64Length);

            UInt64 result = BitConverter.ToUInt64(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int64Length;
            return result;
        }

        /// <summary>
        /// Reads a UTF8 fully qualified string from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next string.</returns>
        public String ReadString()
        {
            // Strings are stored as a signed 16-bit byte count followed by UTF8 bytes; the count
            // is checked first, then the payload.
            ValidateReaderPosition(CommonObjectIdSerializer.Int16Length); // byte length is part

            Int16 length = BitConverter.ToInt16(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int16Length;

            ValidateReaderPosition(length);

            String result = Encoding.UTF8.GetString(m_Buffer, m_Offset, length);

            m_Offset += length;

            return result;
        }

        /// <summary>
        /// Reads an array of bytes from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next byte array.</returns>
        public Byte[] ReadBytes()
        {
            // Same length-prefixed layout as ReadString, so a byte array holds at most 32767
            // bytes.
            ValidateReaderPosition(CommonObjectIdSerializer.Int16Length); ;

            Int16 length = BitConverter.ToInt16(m_Buffer, m_Offset);
            m_Offset += CommonObjectIdSerializer.Int16Length;

            ValidateReaderPosition(length);

            Byte[] result = new Byte[length];

            Array.Copy(m_Buffer, m_Offset, result, 0, length);
            m_Offset += length;
            return result;
        }

        /// <summary>
        /// Reads a nested common object id from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next common object id, or the empty id if no data is stored.</returns>
        public CommonObjectId ReadId()
        {
            Byte[] data = ReadBytes();
            // A zero-length nested block encodes the empty id.
            if (data.Length == 0)
            {
                return CommonObjectId.EmptyId;
            }

            return new CommonObjectId(data);
        }

        /// <summary>
        /// Gets the common object id service to help resolve nested common object ids.
        /// </summary>
        public ICommonObjectIdService CommonObjectIdService
        {
            get { return m_CommonObjectIdService; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the id is guid based.
        /// </summary>
        public bool IsGuidBased
        {
            get
            {
                return m_IsGuidBased;
            }

            set
            {
                m_IsGuidBased = value;
            }
        }

        /// <summary>
        /// Reads a guid from the data and increments the internal pointer.
        /// </summary>
        /// <returns>The next guid.</returns>
        public Guid ReadGuid()
        {
            ValidateReaderPosition(c_GuidLength);

            Byte[] guidBytes = new Byte[c_GuidLength];

            Array.Copy(m_Buffer, m_Offset, guidBytes, 0, c_GuidLength);
            m_Offset += c_GuidLength;
            return new Guid(guidBytes);
        }

        /// <summary>
        /// Reads an array of bytes from the data and returns it as a byte view.
        /// </summary>
        /// <param name="offset">The offset to read from.</param>
        /// <param name="length">The length of the view.</param>
        /// <returns>The next byte array.</returns>
        internal ArraySegment<byte> PeekBytes(int offset, UInt16 length)
        {
            return new ArraySegment<byte>(m_Buffer, offset, length);
        }

        /// <summary>
        /// Reads a compressed UInt16 from the data and returns it as a UInt16.
        /// </summary>
        /// <returns>The next UInt16.</returns>
        internal ushort ReadCompressedUInt16()
        {
            ValidateReaderPosition(CommonObjectIdSerializer.ByteLength);

            int firstByte = m_Buffer[m_Offset++];

            int secondByte = 0;
            if ((firstByte & 0x80) != 0)
            {
                ValidateReaderPosition(CommonObjectIdSerializer.ByteLength);
                secondByte = m_Buffer[m_Offset++] << 7;
                firstByte &= 0x7f;
            }

            return (ushort)(secondByte | firstByte);
        }

        /// <summary>
        /// Gets the length of the buffer.
        /// </summary>
        internal int Length
        {
            get { return m_Buffer.Length; }
        }

        /// <summary>
        /// Gets or sets the current offset into the buffer.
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
        /// Marks a particular start and stop point that delimits the area, in which a resolver has to stay.
        /// </summary>
        /// <param name="count">The number of bytes in the start command stream.</param>
        internal void EnablePositionValidation(int count)
        {
            m_HierarchyStartOffset = m_Offset;
            m_HierarchyEndOffset = m_Offset + count;
        }

        /// <summary>
        /// Turns off all validations on hierarchy positions.
        /// </summary>
        internal void DisablePositionValidation()
        {
            // Int32.MinValue as the start is the marker ValidateReaderPosition uses to skip all
            // checks.
            m_HierarchyStartOffset = Int32.MinValue;
            m_HierarchyEndOffset = Int32.MaxValue;
        }

        /// <summary>
        /// Validates if there are enough bytes left to read the data
        /// </summary>
        /// <param name="bytesToRead">The number of bytes that subsequently going to be read from the reader.</param>
        private void ValidateReaderPosition(int bytesToRead)
        {
            // It is not checked if bytes to read is smaller than zero -> no read Methods allow for negative values
            if (m_HierarchyStartOffset == Int32.MinValue)
            {
                // position Validation disabled
                return;
            }

            // The range's end is exclusive, so reading exactly up to the end offset is allowed.
            int requestedEndOffset = m_Offset + bytesToRead;
            if (m_Offset < m_HierarchyStartOffset || requestedEndOffset > m_HierarchyEndOffset)
            {
                throw new EndOfIdException(string.Format("A resolver tried to read beyond the end of the id data. Allowed reader position [{0};{1}[. Accessed position is '{2}'",
                                           m_HierarchyStartOffset, m_HierarchyEndOffset, requestedEndOffset - 1));
            }
        }
    }
}
