using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Siemens.Automation.CommonServices.CommonObjectIdService.Private;
using Siemens.Automation.ComponentContracts;

using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    /// <summary>
    ///     Defines serializable data structure that can be used to uniquely identify (make a reference to) objects.
    ///     Structure is similar to URI (ensure backward compatibility: "COID:data")
    /// </summary>
    [Serializable]
    [PublicUse]
    public struct CommonObjectId : IEquatable<CommonObjectId>
    {
        /// <summary>
        /// Version marker written as the first byte of every binary form;
        /// ReadLengthAndVerifyVersion rejects any stream whose first byte differs.
        /// </summary>
        private const byte c_SerializationVersion = 0xc0;
        /// <summary>
        /// Layout: the version byte, then the data length as an unsigned 16-bit value in
        /// BitConverter byte order. For example, a 5-byte id on a little-endian machine is written
        /// as C0 05 00 followed by the 5 data bytes.
        /// </summary>
        private const int c_SerializationHeaderLength = 3; // 1 byte for version plus 2 bytes for length
        private const string c_StartTag = "<COID>";
        private const string c_EndTag = "</COID>";

        /// <summary>
        /// A null array is the empty id. It reports Format and Kind None, prints as
        /// "&lt;COID&gt;&lt;/COID&gt;" and is written with length 0.
        /// </summary>
        private readonly byte[] m_Data;

        /// <summary>
        /// Built without validation so that the null array is accepted as is.
        /// </summary>
        private static readonly CommonObjectId s_EmptyId = new CommonObjectId((byte[]) null, false);
        private static readonly CommonObjectIdDataValidator s_DataValidator = new CommonObjectIdDataValidator();

        /// <summary>
        /// Always validates, and throws ArgumentException when the validator rejects the data.
        /// </summary>
        internal CommonObjectId(byte[] data)
            : this(data, true)
        {
        }


        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="data">id of the object represented as a byte array</param>
        /// <param name="validateData">if true, then validate the id before accepting it, otherwise do not validate it</param>
        private CommonObjectId(byte[] data, bool validateData)
        {
            if (validateData)
            {
                CommonObjectIdDataValidity dataValidity = s_DataValidator.Validate(data);
                if (!dataValidity.IsValid)
                {
                    throw new ArgumentException(string.Format("The provided data is not valid ({0})", dataValidity.Message), "data");
                }
            }

            // The array is stored, not copied, so later changes to the caller's array change this
            // id and its hash code.
            m_Data = data;
        }

        /// <summary>
        ///     Returns empty identifier. If you need to check if id is emapty, call m_Id.Equals( CommonObjectId.EmptyId )
        /// </summary>
        public static CommonObjectId EmptyId
        {
            // default(CommonObjectId) also has null data, so it compares equal to this value.
            get { return s_EmptyId; }
        }

        /// <summary>
        ///     Equality comparison
        /// </summary>
        /// <param name="a">
        ///     first CommonObjectId to be compared
        /// </param>
        /// <param name="b">
        ///     second CommonObjectId to be compared
        /// </param>
        /// <returns></returns>
        public static bool operator ==(CommonObjectId a, CommonObjectId b)
        {
            // Catches the empty id (both arrays null) before the null checks below.
            if (a.m_Data == b.m_Data)
            {
                return true; // If both are null it is true, if both point to same array it is true
            }

            if (a.m_Data == null || b.m_Data == null)
            {
                return false; // If one is null then one of them has data and the other doesn't
            }

            if (a.m_Data.Length != b.m_Data.Length)
            {
                return false; // Can't be equal, if they don't even have the same size
            }

            for (int i = 0; i < a.m_Data.Length; ++i)
            {
                if (a.m_Data[i] != b.m_Data[i])
                {
                    return false; // Found different data
                }
            }

            return true;
        }

        

        /// <summary>
        ///     Inequality comparison
        /// </summary>
        /// <param name="a">
        ///     first CommonObjectId to be compared
        /// </param>
        /// <param name="b">
        ///     second CommonObjectId to be compared
        /// </param>
        /// <returns></returns>
        public static bool operator !=(CommonObjectId a, CommonObjectId b)
        {
            return !(a == b);
        }

        /// <summary>
        ///     Returns format version info
        /// </summary>
        public CommonObjectIdFormat Format
        {
            // The format is byte 0 of the data and the kind is byte 1; the empty id reports None
            // for both.
            get { return (m_Data != null) ? (CommonObjectIdFormat) m_Data[0] : CommonObjectIdFormat.None; }
        }

        /// <summary>
        ///     Returns kind info
        /// </summary>
        public CommonObjectIdKind Kind
        {
            get { return (m_Data != null) ? (CommonObjectIdKind) m_Data[1] : CommonObjectIdKind.None; }
        }

        /// <summary>
        ///     Tries to parse a string into a CommonObjectId.
        /// </summary>
        /// <param name="value">
        ///     The string to be parsed.
        /// </param>
        /// <param name="result">
        ///     The CommonObjectId that was parsed.
        /// </param>
        /// <returns>
        ///     True if the parse succeded, false otherwise.
        /// </returns>
        public static bool TryParse(string value, out CommonObjectId result)
        {
            // "<COID></COID>" succeeds and yields EmptyId, and every failure also yields EmptyId,
            // so callers must check the return value rather than the result.
            bool status = true;

            if (value == null)
            {
                result = s_EmptyId;
                status = false;
            }
            else if (!value.StartsWith(c_StartTag) || !value.EndsWith(c_EndTag))
            {
                result = s_EmptyId;
                status = false;
            }
            else if (value == (c_StartTag + c_EndTag))
            {
                result = s_EmptyId;
            }
            else
            {
                // Decodes only the text between the 6-character start tag and the 7-character end
                // tag. A null result from the decoder is treated as malformed.
                byte[] data = StringEncoderDecoder.StringToByteArray(value.Substring(c_StartTag.Length,
                    value.Length - (c_StartTag.Length + c_EndTag.Length)));

                // If the string contains a well formed CommonObjectId AND the CommonObjectId is valid, than store the string contents in the CommonObjectId
                if (data == null || !(bool) s_DataValidator.Validate(data))
                {
                    result = s_EmptyId;
                    status = false;
                }
                else
                {
                    // The data was already validated above, so the constructor skips validating it
                    // again.
                    result = new CommonObjectId(data, false);
                }
            }

            return status;
        }

        /// <summary>
        ///     Parses a string into a CommonObjectId.
        /// </summary>
        /// <param name="value">
        ///     The string to be parsed.
        /// </param>
        /// <returns>
        ///     A CommonObjectId created from the string that was parsed.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     If the string to be parsed is null.
        /// </exception>
        /// <exception cref="FormatException">
        ///     If the string is not a well formed CommonObjectId.
        /// </exception>
        public static CommonObjectId Parse(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A missing tag is reported as FormatException, the same as text that cannot be
            // decoded. Data that decodes but fails validation gets a different message below.
            if (!value.StartsWith(c_StartTag) || !value.EndsWith(c_EndTag))
            {
                throw new FormatException("value" + " does not contain a well-formed CommonObjectId");
            }

            if (value == (c_StartTag + c_EndTag))
            {
                return s_EmptyId;
            }

            byte[] data = StringEncoderDecoder.StringToByteArray(value.Substring(c_StartTag.Length,
                value.Length - (c_StartTag.Length + c_EndTag.Length)));


            // If the string contains a well formed CommonObjectId AND is valid, than store the string contents in the CommonObjectId
            if (data == null)
            {
                throw new FormatException("value" + " does not contain a well-formed CommonObjectId");
            }

            if (!(bool) s_DataValidator.Validate(data))
            {
                throw new FormatException("value" + " does not contain a valid CommonObjectId");
            }

            return new CommonObjectId(data, false);
        }

        /// <summary>
        ///     Serialize a CommonObjectId in to a stream.
        /// </summary>
        /// <param name="stream">
        ///     The Stream where to serialize the CommonObjectId.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     If the Stream is null.
        /// </exception>
        public void WriteToStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The header must come before the data, because ReadFromStream reads it back in that
            // order.
            WriteHeaderWithVersionAndLength(stream);
            WriteData(stream);
        }

        /// <summary>
        ///     Read a serialized CommonObjectId from a Stream.
        /// </summary>
        /// <param name="stream">
        ///     The Stream from where to read the serialized CommonObjectId.
        /// </param>
        /// <returns>
        ///     A new CommonObjectId that was read from the Stream.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     If the Stream is null.
        /// </exception>
        public static CommonObjectId ReadFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Consumes the 3-byte header and then exactly the stated number of data bytes, leaving
            // the stream positioned just after this id.
            ushort totalLength = ReadLengthAndVerifyVersion(stream);
            byte[] data = ReadData(stream, totalLength);

            // A zero length gives null data, which is also passed to the validator here.
            if (!(bool) s_DataValidator.Validate(data))
            {
                throw new FormatException("stream" + " does not contain a valid CommonObjectId");
            }

            return new CommonObjectId(data, false);
        }

        /// <summary>
        ///     Determines whether two CommonObjectIds identify the same object.
        /// </summary>
        /// <param name="other">The CommonObjectId to compare to.</param>
        /// <returns>True if both CommonObjectIds have identical data.</returns>
        public bool Equals(CommonObjectId other)
        {
            return this == other;
        }

        /// <summary>
        ///     Determines whether two CommonObjectIds identify the same object.
        /// </summary>
        /// <param name="other">The CommonObjectId to compare to.</param>
        /// <returns>True if both CommonObjectIds have identical data.</returns>
        public override bool Equals(object other)
        {
            // Boxed values of other types, and null, are never equal.
            if (!(other is CommonObjectId))
            {
                return false;
            }

            var otherCast = (CommonObjectId) other;
            return this == otherCast;
        }

        /// <summary>
        ///     Get a hash-code for the object.
        /// </summary>
        /// <returns>
        ///     A hash value that is unique for all object with the same data.
        /// </returns>
        public override int GetHashCode()
        {
            // The empty id hashes to 0, consistent with == treating two null arrays as equal.
            if (m_Data == null)
            {
                return 0;
            }

            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;

            // Walks the bytes from the end in steps of four, feeding two bytes into each of two
            // running hashes. Overflow wraps because the arithmetic is unchecked by default. Equal
            // data always gives an equal hash.
            for (int i = m_Data.Length; i > 0; i -= 4)
            {
                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ (m_Data[i - 1] << 16);
                if (i <= 1)
                {
                    break; // Even length
                }

                hash1 = (hash1 ^ m_Data[i - 2]);
                if (i <= 2)
                {
                    break; // Odd length
                }

                hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ (m_Data[i - 3] << 16);
                if (i <= 3)
                {
                    break;
                }

                hash2 = (hash2 ^ m_Data[i - 4]);
            }

            // Combines the two running hashes into one value; overflow wraps here as well.
            return (hash1 + (hash2 * 1566083941));
        }

        /// <summary>
        ///     Convert the CommonObjectId to string.
        /// </summary>
        /// <returns>string that contains the CommonObjectId</returns>
        public override string ToString()
        {
            int byteArraySize = (m_Data == null) ? 0 : m_Data.Length;

            // The capacity allows two characters per byte plus 13 characters of tags, for example
            // 21 for a 4-byte id. It is only a starting size.
            var buffer = new StringBuilder(c_StartTag, byteArraySize*2 + c_StartTag.Length + c_EndTag.Length);
            // m_Data may be null here; for the empty id this method produces "<COID></COID>",
            // which Parse maps back to EmptyId.
            StringEncoderDecoder.ByteArrayToString(m_Data, buffer);
            buffer.Append(c_EndTag);

            return buffer.ToString();
        }

        /// <summary>
        ///     Convert the messageId to ASCII string. Just for debug.
        /// </summary>
        /// <returns>string corresponding to the messageId if it consists of ascii values only</returns>
        public string AsciiFy()
        {
            if (m_Data == null)
            {
                return "";
            }

            // Bytes 0x00 to 0x1F are shown as '.', and every other byte becomes the char with the
            // same code. For example, 41 0A gives "A.".
            return new string((from b in m_Data select (b <= 0x1f) ? '.' : (char) b).ToArray());
        }

        /// <summary>
        ///     Returns the raw data of the identifier
        /// </summary>
        internal byte[] Data
        {
            // Returns the stored array itself, so writing to it changes this id.
            get { return m_Data; }
        }

        private void WriteData(Stream stream)
        {
            if (m_Data != null)
            {
                stream.Write(m_Data, 0, m_Data.Length);
            }
        }

        private void WriteHeaderWithVersionAndLength(Stream stream)
        {
            stream.WriteByte(c_SerializationVersion);
            // An id of 300 bytes is written as 2C 01 on a little-endian machine. The empty id is
            // written with length 0 and no data.
            byte[] lengthBytes = BitConverter.GetBytes((ushort) ((m_Data != null) ? m_Data.Length : 0));
            stream.Write(lengthBytes, 0, lengthBytes.Length);
        }

        private static byte[] ReadData(Stream stream, ushort totalLength)
        {
            // A zero length reads nothing further and yields the empty id's null data.
            if (totalLength == 0)
            {
                return null;
            }

            var data = new byte[totalLength];
            if (stream.Read(data, 0, totalLength) != totalLength)
            {
                throw new IOException("unable to read data from stream");
            }

            return data;
        }

        private static ushort ReadLengthAndVerifyVersion(Stream stream)
        {
            var header = new byte[c_SerializationHeaderLength];
            if (stream.Read(header, 0, header.Length) != header.Length)
            {
                throw new IOException("unable to read data from stream");
            }

            // The version is checked only after all three header bytes have been consumed.
            if (header[0] != c_SerializationVersion)
            {
                throw new FormatException("stream" + " does not contain a valid CommonObjectId");
            }

            // The length is taken from header bytes 1 and 2.
            return BitConverter.ToUInt16(header, 1);
        }
    }

    /// <summary>
    /// Carries the id that failed to resolve and the resolver's name. Both survive serialization,
    /// with the id stored as tagged text.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class UnresolvableIdException : RecoverableException
    {
        private const string c_SerializationTagCommonObjectId = "CommonObjectId";
        private const string c_SerializationTagResolverServiceId = "ResolverServiceId";

        /// <summary>
        ///     Exception will be raised when an object ID cannot be resolved
        /// </summary>
        /// <param name="commonObjectId">
        ///     String that cannot be resolved
        /// </param>
        /// <param name="resolverServiceId">
        ///     Resolver service Id
        /// </param>
        /// <param name="message">
        ///     Exception message
        /// </param>
        public UnresolvableIdException(CommonObjectId commonObjectId, string resolverServiceId, string message)
            : base(message)
        {
            CommonObjectId = commonObjectId;
            ResolverServiceId = resolverServiceId;
        }

        /// <summary>
        ///     Exception will be raised when an object ID cannot be resolved
        /// </summary>
        /// <param name="commonObjectId">
        ///     String that cannot be resolved
        /// </param>
        /// <param name="resolverServiceId">
        ///     Resolver service Id
        /// </param>
        /// <param name="message">
        ///     Exception message
        /// </param>
        /// <param name="innerException">
        ///     Inner exception that was showing the original reason fo failure
        /// </param>
        public UnresolvableIdException(CommonObjectId commonObjectId, string resolverServiceId, string message, Exception innerException)
            : base(message, innerException)
        {
            CommonObjectId = commonObjectId;
            ResolverServiceId = resolverServiceId;
        }

        /// <summary>
        ///     Exception will be raised when an object ID cannot be resolved
        /// </summary>
        public UnresolvableIdException()
        {
        }

        /// <summary>
        ///     Exception will be raised when an object ID cannot be resolved
        /// </summary>
        /// <param name="message">
        ///     Exception message
        /// </param>
        public UnresolvableIdException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Exception will be raised when an object ID cannot be resolved
        /// </summary>
        /// <param name="message">
        ///     Exception message
        /// </param>
        /// <param name="innerException">
        ///     Inner exception that contains the reason why the exception haas been thrown
        /// </param>
        public UnresolvableIdException(string message, Exception innerException) : base(message, innerException)
        {
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Siemens.Automation.CommonServices.CommonObjectIdService.UnresolvableIdException" /> from serialized data.
        ///</summary>
        protected UnresolvableIdException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            if (serializationInfo == null)
            {
                throw new ArgumentNullException("serializationInfo");
            }

            // The id is stored by GetObjectData as ToString() output. For an exception built
            // without an id, that output is "<COID></COID>", which parses back to EmptyId.
            CommonObjectId = CommonObjectId.Parse(serializationInfo.GetString(c_SerializationTagCommonObjectId));
            ResolverServiceId = serializationInfo.GetString(c_SerializationTagResolverServiceId);
        }

        /// <summary>
        /// Always reports the ResolverCouldNotResolve case.
        /// </summary>
        public static UnresolvableIdException Create(CommonObjectId commonObjectId, string resolverId)
        {
            return Create(ResolveErrorType.ResolverCouldNotResolve, commonObjectId, resolverId);
        }

        internal static UnresolvableIdException Create(ResolveErrorType errorType, CommonObjectId commonObjectId, string resolverId)
        {
            string message = CreateMessage(errorType, commonObjectId, resolverId);
            return new UnresolvableIdException(commonObjectId, resolverId, message);
        }

        public CommonObjectId CommonObjectId { get; }

        public string ResolverServiceId { get; }

        ///<summary>
        ///When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.
        ///</summary>
        ///<param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown. </param>
        ///<param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Stored in string form so that the deserializing constructor can restore it with
            // Parse.
            info.AddValue(c_SerializationTagCommonObjectId, CommonObjectId.ToString());
            info.AddValue(c_SerializationTagResolverServiceId, ResolverServiceId);

            base.GetObjectData(info, context);
        }


        /// <summary>
        /// The message shows both the tagged form and the AsciiFy form of the id. Error types
        /// without a case of their own get a message without the resolver name.
        /// </summary>
        private static string CreateMessage(ResolveErrorType errorType, CommonObjectId commonObjectId, string resolverId)
        {
            switch (errorType)
            {
                case ResolveErrorType.ResolverCouldNotResolve:
                    return string.Format("The resolver '{0}' was not able to resolve the CommonObjectId '{1}' (ASCII: {2})", resolverId, commonObjectId, commonObjectId.AsciiFy());
                case ResolveErrorType.ResolverUnloadable:
                    return string.Format("The resolver '{0}' could not been loaded to resolve the CommonObjectId '{1}' (ASCII: {2})", resolverId, commonObjectId, commonObjectId.AsciiFy());
                default:
                    return string.Format("The CommonObjectId '{0}' (ASCII: {1}) could not been resolved", commonObjectId, commonObjectId.AsciiFy());
            }
        }
    }
}
