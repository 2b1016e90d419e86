using System;
using System.IO;
using System.Diagnostics;

using Siemens.Automation.Basics.CommonAttributes;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections
{
    /// <summary>
	/// Spezial MemoryStream für die Interpreter
	/// </summary>
    /// <remarks>
    /// <para><i>This class is modified to avoid creation of Large Objects, especially large byte[]. This makes it much faster.
    /// Originally the StreamManipulator API was created with Tagging-API through COM and a funtor was passed to the Tagging-API component
    /// using the "callback" CDecl. This component invoked the funtors "Read"-method to transfer data.
    /// To boost the performance of the StreamManipulator API this Stream-class uses byte[][] internally to hold the data.
    /// Establishing some workarounds for old bugs is impossible, for example the method GetBuffer().</i><br/>
    /// <i>To port to .NET 2.0 the class PEMemoryStream is sorted out, the tagging-API was ported to .NET 2.0 and now transfers data as "byte[]"-values.
    /// Therefore extremely large byte[]-values (>85 KiB) are created. To keep the speed advantage of this port it is necessary to return data as byte[][]-value.</i></para>
    /// </remarks>
    [PublicUse]
    public sealed class PEMemoryStream : Stream
    {
        /// <summary>
        /// Positions and lengths are kept as int, so the stream can never exceed int.MaxValue bytes
        /// even though the Stream API uses long.
        /// </summary>
        private const long c_MaxStreamLength = int.MaxValue;
        /// <summary>
        /// A block holds 2^16 bytes; shifting a position right by this value gives the block index,
        /// e.g. position 70000 &gt;&gt; 16 = 1.
        /// </summary>
        private const int c_LargestBlockSizePowerOfTwo = 16;
        private const int c_LargeBlockSize = 0x00010000;
        /// <summary>
        /// Masking a position with this value gives the offset inside its block, e.g. 70000 &amp;
        /// 0xFFFF = 4464, so byte 70000 is block 1, offset 4464.
        /// </summary>
        private const int c_LargeBlockSizeMask = 0xFFFF;

        /// <summary>
        /// Exactly one of m_Buffers and m_Buffer is in use at a time: m_Buffers once capacity
        /// reaches 64 KiB, m_Buffer for smaller or caller-supplied arrays.
        /// </summary>
        private byte[][] m_Buffers;
        private byte[] m_Buffer;
        /// <summary>
        /// m_Position and m_Length are absolute indexes into the backing array; the public Position
        /// and Length subtract m_Origin so callers see a stream that starts at zero.
        /// </summary>
        private readonly int m_Origin;
        private int m_Position;
        private int m_Length;
        private int m_Capacity;
        private bool m_Writable;
        private bool m_Expandable;
        private bool m_IsOpen;


        #region Properties

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
        /// </summary>
        /// <returns>true if the stream supports reading; otherwise, false.</returns>
        public override bool CanRead => m_IsOpen;

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
        /// </summary>
        /// <returns>true if the stream supports seeking; otherwise, false.</returns>
        public override bool CanSeek => m_IsOpen;

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
        /// </summary>
        /// <returns>true if the stream supports writing; otherwise, false.</returns>
        public override bool CanWrite => m_Writable;


        /// <summary>
        /// Capacity of the stream
        /// </summary>
        public int Capacity
        {
            get
            {
                if (!m_IsOpen)
                    throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
                return m_Capacity;
            }
            set
            {
                if (!m_IsOpen)
                    throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");

                // Shrinking below the length is rejected so that no stored data is cut off.
                if (value < m_Length)
                    throw new ArgumentOutOfRangeException(nameof(value), "The given capacity is smaller than the length of the stream");
                // EnsureCapacity only grows; when it does nothing, AdjustCapacity is still called
                // so an explicit set can resize, subject to the 256-byte minimum and block
                // rounding.
                if (!EnsureCapacity(value))
                    AdjustCapacity(value);
            }
        }


        /// <summary>
        /// When overridden in a derived class, gets the length in bytes of the stream.
        /// </summary>
        /// <returns>A long value representing the length of the stream in bytes.</returns>
        /// <exception cref="T:System.NotSupportedException">A class derived from Stream does not support seeking. </exception>
        public override long Length
        {
            get
            {
                if (!m_IsOpen)
                    throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
                return m_Length - m_Origin;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets the position within the current stream.
        /// </summary>
        /// <returns>The current position within the stream.</returns>
        /// <exception cref="T:System.IO.IOException">An I/O error occurs. </exception>
        /// <exception cref="T:System.NotSupportedException">The stream does not support seeking. </exception>
        /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed. </exception>
        public override long Position
        {
            get
            {
                if (!m_IsOpen)
                    throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
                return m_Position - m_Origin;
            }
            set
            {
                if (!m_IsOpen)
                    throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (value > c_MaxStreamLength)
                    throw new ArgumentOutOfRangeException(nameof(value));
                // Seeking past the end is allowed; the gap is zero-filled by the next write.
                m_Position = m_Origin + (int)value;
            }
        }


        #endregion



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SpialPEMemoryStream class with an expandable capacity initialized to zero.
        /// </summary>
        public PEMemoryStream() : this(0) { }


        /// <summary>
        /// Initializes a new instance of the SpialPEMemoryStream class with an expandable capacity initialized as specified.
        /// </summary>
        /// <param name="capacity">The initial size of the internal array in bytes.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> capacity is negative. </exception>
        public PEMemoryStream(int capacity)
        {
            m_Buffers = null;
            m_Buffer = null;
            m_IsOpen = true;

            m_Expandable = true;
            m_Writable = true;
            m_Origin = 0;

            EnsureCapacity(capacity);
        }


        /// <summary>
        /// Initializes a new non-resizable instance of the SpialPEMemoryStream class based on the specified byte array.
        /// </summary>
        /// <param name="buffer">The array of unsigned bytes from which to create the current stream. </param>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        [PossiblePerformanceDegradation("This class does not have control over the given byte array which may already be on LOH -> consider passing memory stream objects instead of byte arrays")]
        public PEMemoryStream(byte[] buffer) : this(buffer, true) { }


        /// <summary>
        /// Initializes a new non-resizable instance of the SpialPEMemoryStream class based on the specified byte array with the CanWrite property set to the specified value.
        /// </summary>
        /// <param name="buffer">The array of unsigned bytes from which to create this stream. </param>
        /// <param name="writable">The setting of the CanWrite property, which determines whether the stream supports writing. </param>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        [PossiblePerformanceDegradation("This class does not have control over the given byte array which may already be on LOH -> consider passing memory stream objects instead of byte arrays")]
        private PEMemoryStream(byte[] buffer, bool writable)
        {
            if (null == buffer)
                throw new ArgumentNullException(nameof(buffer), "The given buffer is null");

            // The caller's array is used directly rather than copied, so its whole length counts
            // as data and the stream cannot grow beyond it.
            m_Length = m_Capacity = buffer.Length;
            m_Writable = writable;
            m_Expandable = false;

            m_Origin = 0;
            m_IsOpen = true;

            m_Buffer = buffer;
        }


        /// <summary>
        /// Initializes a new non-resizable instance of the SpialPEMemoryStream class based on the specified region of the specified byte array.
        /// </summary>
        /// <param name="buffer">The array of unsigned bytes from which to create this stream. </param>
        /// <param name="index">The index into buffer indicating the beginning of the buffer segment. </param>
        /// <param name="count">The length of the buffer segment in bytes. </param>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> index or count is negative. </exception>
        /// <exception cref="T:System.ArgumentException"> The buffer length minus index is less than count. </exception>
        [PossiblePerformanceDegradation("This class does not have control over the given byte array which may already be on LOH -> consider passing memory stream objects instead of byte arrays")]
        public PEMemoryStream(byte[] buffer, int index, int count) : this(buffer, index, count, true, false) { }


        /// <summary>
        /// Initializes a new non-resizable instance of the SpialPEMemoryStream class based on the specified region (index, count) of a byte array, and sets the specified CanWrite property and exposability of the stream.
        /// </summary>
        /// <param name="buffer">The array of unsigned bytes from which to create this stream. </param>
        /// <param name="index">The index in buffer at which the stream begins. </param>
        /// <param name="count">The length of the stream in bytes. </param>
        /// <param name="writable">The setting of the CanWrite property, which determines whether or not the stream supports writing. </param>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> index or count is negative. </exception>
        /// <exception cref="T:System.ArgumentException"> The buffer length minus index is less than count.</exception>
        [PossiblePerformanceDegradation("This class does not have control over the given byte array which may already be on LOH -> consider passing memory stream objects instead of byte arrays")]
        public PEMemoryStream(byte[] buffer, int index, int count, bool writable) : this(buffer, index, count, writable, false) { }


        /// <summary>
        /// Initializes a new non-resizable instance of the SpialPEMemoryStream class based on the specified region (index, count) of a byte array, sets the CanWrite property, and either makes the stream publicly visible or not.
        /// </summary>
        /// <param name="buffer">The array of unsigned bytes from which to create this stream. </param>
        /// <param name="index">The index into buffer at which the stream begins. </param>
        /// <param name="count">The length of the stream in bytes. </param>
        /// <param name="writable">The setting of the CanWrite property, which determines whether or not the stream supports writing. </param>
        /// <param name="publiclyVisible">If true, enables GetBuffer() method on a stream created from a byte array.</param>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> index or count is negative. </exception>
        /// <exception cref="T:System.ArgumentException"> The buffer length minus index is less than count. </exception>
        public PEMemoryStream(byte[] buffer, int index, int count, bool writable, bool publiclyVisible)
        {
            if (null == buffer)
                throw new ArgumentNullException(nameof(buffer), "The given buffer is null");
            if (index < 0)
                throw new ArgumentOutOfRangeException(nameof(buffer), "The given offset must not be negative");
            if (count < 0)
                throw new ArgumentOutOfRangeException(nameof(count), "The given count must not be negative");
            // Written as a subtraction so that index + count cannot overflow int.
            if (buffer.Length - index < count)
                throw new ArgumentException("The given offset is invalid");

            if (publiclyVisible)
                throw new NotSupportedException("PEMemoryStream does not support GetBuffer");


            m_Writable = writable;
            m_IsOpen = true;
            m_Expandable = true;
            m_Buffer = buffer;
            // Only m_Expandable = false takes effect; streams over a caller array never grow.
            m_Expandable = false;
            m_Origin = m_Position = index;
            // m_Length and m_Capacity are absolute ends inside the array, so index 10 with count 5
            // gives length 15 internally and 5 through Length.
            m_Length = m_Capacity = index + count;
        }

        #endregion



        #region Methods/Functions

        /// <summary>
        /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        /// <exception cref="T:System.IO.IOException">An I/O error occurs. </exception>
        public override void Flush()
        {

        }


        /// <summary>
        /// When overridden in a derived class, sets the position within the current stream.
        /// </summary>
        /// <returns>The new position within the current stream.</returns>
        /// <param name="offset">A byte offset relative to the origin parameter. </param>
        /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position. </param>
        /// <exception cref="T:System.IO.IOException">An I/O error occurs. </exception>
        /// <exception cref="T:System.ArgumentException"> The new position is before the beginning of the stream.</exception>
        /// <exception cref="T:System.NotSupportedException">The stream does not support seeking, such as if the stream is constructed from a pipe or console output. </exception>
        /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed. </exception>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");

            if (offset > c_MaxStreamLength)
                throw new ArgumentOutOfRangeException(nameof(offset), "Seek to invalid offset requested");

            switch (origin)
            {
                case SeekOrigin.Begin:
                    if (offset < 0)
                        throw new ArgumentOutOfRangeException(nameof(offset), "Seek to invalid offset requested");
                    m_Position = m_Origin + (int)offset;
                    break;
                case SeekOrigin.Current:
                    // The check is done in long, so a large negative offset fails here rather than
                    // wrapping m_Position below m_Origin.
                    if (offset + m_Position < m_Origin)
                        throw new ArgumentOutOfRangeException(nameof(offset), "Seek to invalid offset requested");
                    m_Position += (int)offset;
                    break;
                case SeekOrigin.End:
                    if (m_Length + offset < m_Origin)
                        throw new ArgumentOutOfRangeException(nameof(offset), "Seek to invalid offset requested");
                    m_Position = m_Length + (int)offset;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(origin), "Invalid Seek origin set");
            }
            return m_Position - m_Origin;
        }



        /// <summary>
        /// When overridden in a derived class, sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        /// <exception cref="System.IO.IOException">An I/O error occurs. </exception>
        /// <exception cref="System.NotSupportedException">The stream does not support seeking, such as if the stream is constructed from a pipe or console output, and also does not support writing.</exception>
        public override void SetLength(long value)
        {
            if (!m_Writable)
                throw new NotSupportedException("Stream does not writing");

            if (value > c_MaxStreamLength)
                throw new ArgumentOutOfRangeException(nameof(value), "The given length is not supported");

            // The upper limit leaves room for m_Origin so that m_Origin + value still fits in int.
            if (value < 0 || value > c_MaxStreamLength - m_Origin)
                throw new ArgumentOutOfRangeException(nameof(value), "The given length is invalid");

            int temp = m_Origin + (int)value;
            // A capacity increase carries old contents over, so any length increase needs
            // ClearPart, because old bytes past the length may still be there after a shrink.
            EnsureCapacity(temp);
            if (temp > m_Length)
                ClearPart(m_Length, temp - m_Length);
            m_Length = temp;
            // After a shrink the position is pulled back to the new end so that later reads never
            // return bytes beyond the length.
            if (m_Position > temp)
                m_Position = temp;
        }


        /// <summary>
        /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
        /// <param name="buffer">When this method returns, contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source. </param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream. </param>
        /// <param name="count">The maximum number of bytes to be read from the current stream. </param>
        /// <exception cref="T:System.ArgumentException"> The sum of offset and count is larger than the buffer length. </exception>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> offset or count is negative. </exception>
        /// <exception cref="T:System.NotSupportedException">The stream does not support reading. </exception>
        /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed. </exception>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
            if (null == buffer)
                throw new ArgumentNullException(nameof(buffer), "The given buffer is null");
            if (offset < 0)
                throw new ArgumentOutOfRangeException(nameof(offset), "The given offset must not be negative");
            if (count < 0)
                throw new ArgumentOutOfRangeException(nameof(count), "The given count must not be negative");
            if (buffer.Length - offset < count)
                throw new ArgumentException("The given offset is invalid");

            // When the position has been seeked past the end, toRead is negative and the read
            // returns 0.
            int toRead = m_Length - m_Position;
            if (toRead > count) toRead = count;
            if (toRead <= 0) return 0;

            if (null != m_Buffer)
            {
                System.Buffer.BlockCopy(m_Buffer, m_Position, buffer, offset, toRead);
            }
            else
            {
                // Beware!!! m_Position is the index rather than the array index here!!!
                int s = m_Position >> c_LargestBlockSizePowerOfTwo;
                // With blocks, m_Origin is always 0, so m_Position can be split straight into
                // block and offset.
                int t = m_Position & c_LargeBlockSizeMask;
                // t0 is the index of the last byte to read, so e is the block holding it and
                // lastToRead its offset; e.g. position 65530 reading 10 bytes gives s 0, e 1,
                // lastToRead 3.
                int t0 = m_Position + toRead - 1;
                int e = t0 >> c_LargestBlockSizePowerOfTwo;
                int lastToRead = t0 & c_LargeBlockSizeMask;
                Debug.Assert(e < m_Buffers.Length);
                if (s == e)
                {
                    System.Buffer.BlockCopy(m_Buffers[s], t, buffer, offset, toRead);
                }
                else
                {
                    int offsetWrite = offset;
                    // The first block supplies only its tail from offset t; for 65530 that is 6
                    // bytes.
                    int localToRead = c_LargeBlockSize - t;
                    System.Buffer.BlockCopy(m_Buffers[s], t, buffer, offsetWrite, localToRead);
                    offsetWrite += localToRead;
                    for (int i = s + 1; i < e; i++)
                    {
                        System.Buffer.BlockCopy(m_Buffers[i], 0, buffer, offsetWrite, c_LargeBlockSize);
                        offsetWrite += c_LargeBlockSize;
                    }
                    // lastToRead is an inclusive index, so the last block supplies lastToRead + 1
                    // bytes.
                    System.Buffer.BlockCopy(m_Buffers[e], 0, buffer, offsetWrite, lastToRead + 1);
                }
            }
            m_Position += toRead;
            return toRead;
        }

        /// <summary>
        /// from StreamManipulatorApi workaround -> try to void using ToArry() as bytes would have to be copied
        /// </summary>
        [PossiblePerformanceDegradation("Has heavy performance side effects and defies the use of this class -> consider using GetBuffers")]
        public byte[] ToArray()
        {
            // This always copies into a new array sized to the visible length; it never returns
            // the internal storage.
            return GetBuffer();
        }


        /// <summary>
        /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream. </param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream. </param>
        /// <param name="count">The number of bytes to be written to the current stream. </param>
        /// <exception cref="T:System.ArgumentException"> The sum of offset and count is greater than the buffer length. </exception>
        /// <exception cref="T:System.ArgumentNullException"> buffer is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"> offset or count is negative. </exception>
        /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed. </exception>
        /// <exception cref="T:System.NotSupportedException">The stream does not support writing. </exception>
        /// <exception cref="T:System.IO.IOException">An System.IO.IOException occurs. </exception>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");
            if (!m_Writable)
                throw new NotSupportedException("Stream does not writing");
            if (null == buffer)
                throw new ArgumentNullException(nameof(buffer), "The given buffer is null");
            if (offset < 0)
                throw new ArgumentOutOfRangeException(nameof(offset), "The given offset must not be negative");
            if (count < 0)
                throw new ArgumentOutOfRangeException(nameof(count), "The given count must not be negative");
            if (buffer.Length - offset < count)
                throw new ArgumentException("The given offset is invalid");

            if (count == 0)
                return;

            int temp = m_Position + count;
            // An int overflow wraps to a negative value; that is reported as IOException rather
            // than corrupting the index.
            if (temp < 0)
                throw new IOException("Not enough space in stream");

            if (temp > m_Length)
            {
                // A write after a seek past the end leaves a gap between the old length and the
                // position that must read back as zero.
                bool fillWithZeros = m_Position > m_Length;

                // Growth carries old contents over, so with or without growth the gap may still
                // hold stale bytes from before a shrink.
                if (temp > m_Capacity)
                    EnsureCapacity(temp);

                if (fillWithZeros)
                    ClearPart(m_Length, temp - m_Length);

                // The length is updated before copying so that capacity already covers temp when
                // blocks are indexed.
                m_Length = temp;
            }
            if (null != m_Buffer)
            {
                // For a fixed stream, EnsureCapacity above has already thrown if temp exceeds the
                // array, so this copy stays in bounds.
                System.Buffer.BlockCopy(buffer, offset, m_Buffer, m_Position, count);
            }
            else
            {
                // Beware!!! m_Position is the index rather than the array index here!!!
                int s = m_Position >> c_LargestBlockSizePowerOfTwo;
                int t = m_Position & c_LargeBlockSizeMask;
                int t0 = m_Position + count - 1;
                int e = t0 >> c_LargestBlockSizePowerOfTwo;
                int lastToRead = t0 & c_LargeBlockSizeMask;
                if (s == e)
                {
                    System.Buffer.BlockCopy(buffer, offset, m_Buffers[s], t, count);
                }
                else
                {
                    int offsetRead = offset;
                    System.Buffer.BlockCopy(buffer, offsetRead, m_Buffers[s], t, c_LargeBlockSize - t);
                    offsetRead += c_LargeBlockSize - t;
                    for (int i = s + 1; i < e; i++)
                    {
                        System.Buffer.BlockCopy(buffer, offsetRead, m_Buffers[i], 0, c_LargeBlockSize);
                        offsetRead += c_LargeBlockSize;
                    }
                    System.Buffer.BlockCopy(buffer, offsetRead, m_Buffers[e], 0, lastToRead + 1);
                }
            }
            m_Position = temp;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        /// <exception cref="System.NotSupportedException">The current Stream implementation does not support the read operation.</exception>
        public override int ReadByte()
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");

            if (m_Position >= m_Length)
                return -1;

            int result;
            if (null != m_Buffer)
            {
                result = (int)m_Buffer[m_Position];
            }
            else
            {
                result = m_Buffers[m_Position >> c_LargestBlockSizePowerOfTwo][m_Position & c_LargeBlockSizeMask];
            }
            m_Position++;
            return result;
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">The byte to write to the stream.</param>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.NotSupportedException">The current Stream implementation does not support the write operation.</exception>
        public override void WriteByte(byte value)
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");

            if (!m_Writable)
                throw new NotSupportedException("Stream does not writing");

            if (m_Position >= m_Length)
            {
                int temp = m_Position + 1;
                bool fillWithZeros = m_Position > m_Length;

                // Growth carries old contents over, so with or without growth the gap may still
                // hold stale bytes from before a shrink.
                if (temp > m_Capacity)
                    EnsureCapacity(temp);

                // Only the gap before m_Position is cleared; the byte at m_Position is written
                // just below.
                if (fillWithZeros)
                    ClearPart(m_Length, m_Position - m_Length);

                m_Length = temp;
            }
            if (null != m_Buffer)
            {
                m_Buffer[m_Position] = value;
            }
            else
            {
                m_Buffers[m_Position >> c_LargestBlockSizePowerOfTwo][m_Position & c_LargeBlockSizeMask] = value;
            }
            m_Position++;
        }
        #endregion



        #region Additional methods - WORKAROUNDS
        /// <summary>
        /// Special method of the StreamManipulator API to return the internal Buffers of this class in a more efficient way. It does not use reflection
        /// Workaround::This method is not supported by the original MemoryStream. To get acces to the buffer(0 of this instance use the method GetBuffer
        /// Workaround::Wrapped <see cref="GetBuffer"/>
        /// </summary>
        public byte[][] GetBuffers()
        {
            byte[][] result;
            if (m_Buffer != null)
            {
                // When the array is exactly the content, the live array is returned without
                // copying, so callers share it with the stream.
                if (m_Origin == 0 && m_Length == m_Buffer.Length) result = new byte[][] { m_Buffer };
                else
                {
                    byte[] onlyAvailable = new byte[m_Length - m_Origin];
                    System.Buffer.BlockCopy(m_Buffer, m_Origin, onlyAvailable, 0, onlyAvailable.Length);
                    result = new byte[][] { onlyAvailable };
                }

            }
            else if (m_Length == m_Capacity)
            {
                // When every block is full the live block array is returned; writes to it change
                // the stream.
                result = m_Buffers;
            }
            else
            {
                // s and t locate the last content byte; all earlier blocks are shared and only a
                // partial last block is copied, trimmed to t + 1 bytes.
                int s = (m_Length - 1) >> c_LargestBlockSizePowerOfTwo;
                int t = (m_Length - 1) & c_LargeBlockSizeMask;
                result = new byte[s + 1][];
                Array.Copy(m_Buffers, result, s + 1);
                // When t equals the mask the last block is exactly full and is shared as it is.
                if (t != c_LargeBlockSizeMask)
                {
                    result[s] = new byte[t + 1];
                    System.Buffer.BlockCopy(m_Buffers[s], 0, result[s], 0, t + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// First workaround -> avoid using GetBuffer() as it would have heavy impact on performance of the StreamManipulator API
        /// </summary>
        [PossiblePerformanceDegradation("Has heavy performance side effects and defies the use of this class -> consider using GetBuffers()")]
        public byte[] GetBuffer()
        {
            byte[] buffer = new byte[m_Length - m_Origin];
            // The temporary stream wraps the new array with a fixed size, so the copy fills it
            // exactly and can never grow it.
            using (PEMemoryStream writeProcStream = new PEMemoryStream(buffer))
            {
                InternalDoWriteTo(writeProcStream.Write);
            }
            return buffer;
        }

        /// <summary>
        /// Using normal stream instead of funtor callback copying from X to Y - > easier
        /// </summary>
        public void WriteTo(Stream stream)
        {
            if (null == stream)
                throw new ArgumentNullException(nameof(stream), "The given stream is null");
            DoWriteTo(stream.Write);
        }

        /// <summary>
        /// Using normal writer instead of funtor callback copying from X to Y - > easier
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            if (null == writer)
                throw new ArgumentNullException(nameof(writer), "The given stream is null");
            DoWriteTo(writer.Write);
        }

        /// <summary>
        /// Interface for COM API; used for the StreamManipulatorApi like GetAsyncRawSignals(Tx)
        /// invokes the funtor writeProc copying from internal buffers to outer buffers
        /// </summary>
        public void DoWriteTo(Action<byte[], int, int> writeProc)
        {
            if (!m_IsOpen)
                throw new ObjectDisposedException(nameof(PEMemoryStream), "The stream is already closed");

            if (null == writeProc)
                throw new ArgumentNullException(nameof(writeProc), "The given funtor is null");

            InternalDoWriteTo(writeProc);
        }

        /// <summary>
        /// Using normal reader instead of funtor callback copying from X to Y - > easier
        /// </summary>
        public int ReadFrom(BinaryReader reader, int length)
        {
            // Reads at most length bytes from the reader into this stream at the current position.
            return DoReadFrom(reader.Read, length);
        }

        /// <summary>
        /// Using normal stream instead of funtor callback copying from X to Y - > easier
        /// </summary>
        public int ReadFrom(Stream stream, int length)
        {
            return DoReadFrom(stream.Read, length);
        }

        /// <summary>
        /// Interface for StreamManipulatorApi; used for the StreamManipulator API
        /// invokes the funtor readerProc copying from outer buffers to internal buffers
        /// </summary>
        public int DoReadFrom(Func<byte[], int, int, int> readerProc, int length)
        {
            if (null == readerProc)
                throw new ArgumentNullException(nameof(readerProc), "The given funtor is null");

            // The stream is filled in chunks of at most 64 KiB, so the temporary array stays
            // small.
            byte[] bytes = new byte[c_LargeBlockSize];
            int remainingLength = length;
            int read = readerProc(bytes, 0, Math.Min(c_LargeBlockSize, remainingLength));
            // The loop stops when the source returns 0, either at its end or once remainingLength
            // reaches 0 and a zero-length read is requested.
            while (read > 0)
            {
                Write(bytes, 0, read);
                remainingLength -= read;
                read = readerProc(bytes, 0, Math.Min(c_LargeBlockSize, remainingLength));
            }
            // Returns the number of bytes actually copied, which is less than length if the source
            // ended early.
            return length - remainingLength;
        }
        #endregion



        /// <summary>
        /// Releases the unmanaged resources used by the System.IO.Stream and optionally r eleases the managedresources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releaseonly unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Release all managed resources here
                    m_IsOpen = false;

                    m_Writable = false;
                    m_Expandable = false;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InternalDoWriteTo(Action<byte[], int, int> writeProc)
        {
            if (null != m_Buffer)
            {
                // One call covers the whole visible range starting at m_Origin.
                writeProc(m_Buffer, m_Origin, m_Length - m_Origin);
            }
            else if (null != m_Buffers)
            {
                int remainingLength = m_Length - m_Origin;
                int byteIndex = 0;
                // Full blocks go out first and the remainder comes from the last block; exactly
                // 65536 bytes is sent as one call with the full size.
                while (remainingLength > c_LargeBlockSize)
                {
                    writeProc(m_Buffers[byteIndex], 0, c_LargeBlockSize);
                    remainingLength -= c_LargeBlockSize;
                    byteIndex++;
                }
                writeProc(m_Buffers[byteIndex], 0, remainingLength);
            }
        }

        private bool EnsureCapacity(int newSize)
        {
            // Returns true only when new storage was allocated.
            if (m_Capacity < newSize)
            {
                if (!m_Expandable)
                    throw new NotSupportedException("The current stream is not expandable");
                AdjustCapacity(newSize);
                return true;
            }

            return false;
        }

        private void AdjustCapacity(int newSize)
        {
            if (!m_Expandable)
                throw new NotSupportedException("The stream is not expandable.");
            int temp = newSize;
            // Are we expecting a "large" memory stream?
            if (temp >= c_LargeBlockSize)
            {
                // Calculate the new capacity
                int k = temp >> c_LargestBlockSizePowerOfTwo;
                // Rounds up to whole blocks, e.g. 70000 needs k = 2 and capacity 131072.
                if ((temp & c_LargeBlockSizeMask) != 0)
                    k++;
                temp = k * c_LargeBlockSize;

                // Do we have a large memory buffer yet?
                if (null == m_Buffers)
                {
                    // Create the block
                    m_Buffers = new byte[][] { new byte[c_LargeBlockSize] };
                    // Copy the old buffer into the new buffer
                    if (null != m_Buffer)
                        System.Buffer.BlockCopy(m_Buffer, 0, m_Buffers[0], 0, m_Capacity);
                    m_Buffer = null;
                }

                // Resize the large memory block
                byte[][] newBlocks = new byte[k][];
                // Existing blocks are kept by reference, so their data is not copied again; only
                // missing blocks are allocated.
                System.Array.Copy(m_Buffers, 0, newBlocks, 0, Math.Min(m_Buffers.Length, k));
                for (int i = m_Buffers.Length; i < k; i++)
                    newBlocks[i] = new byte[c_LargeBlockSize];
                m_Buffers = newBlocks;
                Debug.Assert(m_Buffers.Length == k);
            }
            else
            {
                // Calculate new capacity
                if (temp < 256)
                {
                    // Small requests get at least 256 bytes so that tiny writes do not cause a new
                    // allocation each time.
                    temp = 256;
                }
                else if (temp > m_Capacity)
                {
                    // Allocate as much as possible within our allowed block size
                    int s = m_Capacity * 2;
                    if (temp < s) temp = s;
                    if (temp > c_LargeBlockSize) temp = c_LargeBlockSize;
                }

                // Allocate new block and copy old block into new block
                byte[] newBlock = new byte[temp];
                // When shrinking back to one array from blocks, only block 0 is used as the
                // source and the block array is dropped.
                byte[] oldBlock = null == m_Buffers ? m_Buffer : m_Buffers[0];
                if (null != oldBlock)
                    System.Buffer.BlockCopy(oldBlock, 0, newBlock, 0, Math.Min(temp, m_Capacity));
                m_Buffer = newBlock;
                m_Buffers = null;
            }
            // Assign capacity
            m_Capacity = temp;
        }

        private void ClearPart(int index, int length)
        {
            if (null != m_Buffer)
            {
                System.Array.Clear(m_Buffer, index, length);
            }
            else
            {
                // s/e and t/lastToZero are the block and offset of the first and last bytes to
                // clear, with the last one inclusive.
                int s = index >> c_LargestBlockSizePowerOfTwo;
                int t = index & c_LargeBlockSizeMask;
                int t0 = index + length - 1;
                int e = t0 >> c_LargestBlockSizePowerOfTwo;
                int lastToZero = t0 & c_LargeBlockSizeMask;
                if (s == e)
                {
                    System.Array.Clear(m_Buffers[s], t, lastToZero - t + 1);
                }
                else
                {
                    System.Array.Clear(m_Buffers[s], t, c_LargeBlockSize - t);
                    for (int i = s + 1; i < e; i++)
                        System.Array.Clear(m_Buffers[i], 0, c_LargeBlockSize);
                    System.Array.Clear(m_Buffers[e], 0, lastToZero + 1);
                }
            }
        }
    }
}
