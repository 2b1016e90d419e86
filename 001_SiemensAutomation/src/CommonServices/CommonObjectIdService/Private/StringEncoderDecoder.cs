/*
 * Converts between byte arrays and uppercase hexadecimal text, two characters per byte with the
 * high nibble first.
 */
using System.Text;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal static class StringEncoderDecoder
    {
        /// <summary>
        /// Digit table indexed by nibble value.
        /// </summary>
        private const string Encoded = "0123456789ABCDEF";

        /// <summary>
        /// Returns null for an odd length or for any character outside 0-9 and A-F, lowercase
        /// included; an empty string gives an empty array. encodedData must not be null.
        /// </summary>
        internal static byte[] StringToByteArray(string encodedData)
        {
            // return null for an odd number of characters 
            if (encodedData.Length % 2 != 0)
                return null;

            byte[] result = new byte[encodedData.Length / 2];
            int writeIndex = 0, readIndex = 0;

            while (readIndex < encodedData.Length)
            {
                byte upper, lower;
                char c = encodedData[readIndex];

                if (c >= '0' && c <= '9')
                {
                    // For example, "1F" gives upper 0x10 from '1' and lower 15 from 'F', which
                    // combine to 0x1F.
                    upper = unchecked((byte)((c - '0') << 4));
                }
                else if (c >= 'A' && c <= 'F')
                {
                    upper = unchecked((byte)((c - 'A' + 10) << 4));
                }
                else
                {
                    // unrecognized first hex digit => error
                    return null;
                }

                readIndex++;
                c = encodedData[readIndex];

                if (c >= '0' && c <= '9')
                {
                    lower = unchecked((byte)(c - '0'));
                }
                else if (c >= 'A' && c <= 'F')
                {
                    lower = unchecked((byte)(c - 'A' + 10));
                }
                else
                {
                    // unrecognized second hex digit => error
                    return null;
                }

                result[writeIndex] = unchecked((byte)(lower | upper));
                readIndex++;
                writeIndex++;
            }

            return result;
        }

        /// <summary>
        /// Appends to the caller's builder rather than returning a string, and a null array appends
        /// nothing. For example, 0xAC appends "AC".
        /// </summary>
        internal static void ByteArrayToString(byte[] decodedData, StringBuilder result)
        {

            if (decodedData != null)
            {
                foreach (byte b in decodedData)
                {
                    result.Append(Encoded[b >> 4]);
                    result.Append(Encoded[b & 0xF]);
                }
            }
        }
    }
}
