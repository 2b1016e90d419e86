using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Class to check whether a raw data is a valid COID structure.
    /// </summary>
    /// <remarks>
    /// To have the permitted kinds and formats management in one place this class controls the permitted values. This has to be kept in sync with the header file CommonObjectId.h.
    /// </remarks>
    internal sealed class CommonObjectIdDataValidator
    {
        private const int c_MinimumDataLength = 2;

        private static readonly HashSet<CommonObjectIdFormat> s_SupportedFormats = new HashSet<CommonObjectIdFormat>
        {
            CommonObjectIdFormat.Stable,
            CommonObjectIdFormat.Compact,
            CommonObjectIdFormat.Persistable,
            CommonObjectIdFormat.Extended,
            CommonObjectIdFormat.ExtendedWithPrefixDetection,
            CommonObjectIdFormat.StableWithPrefixDetection
        };

        private static readonly HashSet<CommonObjectIdKind> s_SupportedKinds = new HashSet<CommonObjectIdKind>
        {
            CommonObjectIdKind.Absolute,
            CommonObjectIdKind.Relative
        };


        /// <summary>
        /// Validates the given raw data to contain a valid format.
        /// </summary>
        /// <param name="data"> The raw data to be validated. </param>
        /// <returns>
        /// Returns a result class indication via the <see cref="CommonObjectIdDataValidity.IsValid"/> whether the data was valid. The <see cref="CommonObjectIdDataValidity.Message"/> contains an more detailed infomation about the validation result.
        /// </returns>
        /// <remarks>
        /// All failable string based format processing will use this.
        /// </remarks>
        public CommonObjectIdDataValidity Validate(byte[] data)
        {
            // 0. Handle special cases
            if (data == null)
            {
                return CommonObjectIdDataValidity.Valid();
            }

            // 1. Check format and min length
            if (data.Length < c_MinimumDataLength)
            {
                return CommonObjectIdDataValidity.Invalid(String.Format("The length of the data is {0}, but has to be greater than {1}.", data.Length, c_MinimumDataLength));
            }

            // No service is passed because only raw reads are needed here; the reader's validation
            // is left at its initial bounds.
            var reader = new CommonObjectIdReader(data, null);

            var format = (CommonObjectIdFormat)(reader.ReadByte());
            if (!s_SupportedFormats.Contains(format))
            {
                return CommonObjectIdDataValidity.Invalid(String.Format("The format {0} is not among the supported formats {1}.", format, s_SupportedFormats));
            }

            // 2. Check kind
            var kind = (CommonObjectIdKind)(reader.ReadByte());
            if (!s_SupportedKinds.Contains(kind))
            {
                return CommonObjectIdDataValidity.Invalid(String.Format("The kind {0} is not among the supported kinds {1}.", kind, s_SupportedKinds));
            }

            // 3. Skip hierarchy part (this is unknown to the validator)
            if (kind == CommonObjectIdKind.Relative)
            {
                switch (format)
                {
                    case CommonObjectIdFormat.Stable:
                    case CommonObjectIdFormat.StableWithPrefixDetection:
                        reader.ReadString();
                        break;
                    case CommonObjectIdFormat.Compact:
                    case CommonObjectIdFormat.ExtendedWithPrefixDetection:
                        reader.ReadInt32();
                        break;
                    case CommonObjectIdFormat.Persistable:
                    case CommonObjectIdFormat.Extended:
                        break;
                }
            }

            // 4. skip resolver data (this is unknown to the validator)
            while (reader.Offset != data.Length)
            {
                // Two bytes are required even though a compressed length may occupy only one.
                if (data.Length < reader.Offset + sizeof(ushort))
                {
                    return CommonObjectIdDataValidity.Invalid(String.Format("The length of the data {0} is smaller than the offset of the reader {1}.", data.Length, reader.Offset));
                }

                var resolverDataLength = reader.ReadCompressedUInt16();
                if (reader.Offset + resolverDataLength > data.Length)
                {
                    return CommonObjectIdDataValidity.Invalid(String.Format("The length of the read data {0} at the offset {1} exceeds the length of the data {2}.", resolverDataLength, reader.Offset, data.Length));
                }

                reader.Offset += resolverDataLength;
            }

            return CommonObjectIdDataValidity.Valid();
        }
    }
}
