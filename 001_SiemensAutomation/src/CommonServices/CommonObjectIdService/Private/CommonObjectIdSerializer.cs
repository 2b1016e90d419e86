namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// The byte lengths of the values in the binary form of a common object id.
    /// </summary>
    internal static class CommonObjectIdSerializer
    {
        internal const int ByteLength = sizeof(byte);
        internal const int Int16Length = sizeof(short);
        internal const int UInt16Length = sizeof(ushort);
        internal const int Int32Length = sizeof(int);
        internal const int UInt32Length = sizeof(uint);
        internal const int Int64Length = sizeof(long);
        internal const int UInt64Length = sizeof(ulong);
    }
}
