using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     The Win32 API error codes of file operations that the robust file service maps onto
    ///     its typed exceptions; each value is the Win32 error code itself.
    /// </summary>
    /// \ingroup g_robis_exceptions
    [PublicUse]
    public enum WinIOErrors
    {
        /// <summary> ERROR_FILE_NOT_FOUND (2). </summary>
        FileNotFound = 0x2,

        /// <summary> ERROR_PATH_NOT_FOUND (3). </summary>
        ErrorPathNotFound = 0x3,

        /// <summary> ERROR_ACCESS_DENIED (5). </summary>
        UnauthorizedAccess = 0x5,

        /// <summary> ERROR_INVALID_HANDLE (6). </summary>
        InvalidHandle = 0x6,

        /// <summary> ERROR_NOT_READY (21). </summary>
        DeviceNotReady = 0x15,

        /// <summary> ERROR_SHARING_VIOLATION (32). </summary>
        SharingViolation = 0x20,

        /// <summary> ERROR_HANDLE_DISK_FULL (39). </summary>
        HandleDiskFull = 0x27,

        /// <summary> ERROR_BAD_NETPATH (53). </summary>
        BadNetworkPath = 0x35,

        /// <summary> ERROR_NETWORK_BUSY (54). </summary>
        NetworkBusy = 0x36,

        /// <summary> ERROR_DEV_NOT_EXIST (55). </summary>
        DeviceDoesNotExist = 0x37,

        /// <summary> ERROR_ADAP_HDW_ERR (57). </summary>
        AdapterHardwareError = 0x39,

        /// <summary> ERROR_BAD_NET_RESP (58). </summary>
        BadNetworkResponse = 0x3A,

        /// <summary> ERROR_UNEXP_NET_ERR (59). </summary>
        UnexpectedNetworkError = 0x3B,

        /// <summary> ERROR_NETNAME_DELETED (64). </summary>
        NetworkNameDeleted = 0x40,

        /// <summary> ERROR_NETWORK_ACCESS_DENIED (65). </summary>
        NetworkAccessDenied = 0x41,

        /// <summary> ERROR_BAD_NET_NAME (67). </summary>
        BadNetworkName = 0x43,

        /// <summary> ERROR_TOO_MANY_NAMES (68). </summary>
        NameLimitExceeded = 0x44,

        /// <summary> ERROR_TOO_MANY_SESS (69). </summary>
        SessionsLimitExceeded = 0x45,

        /// <summary> ERROR_SHARING_PAUSED (70). </summary>
        SharingPaused = 0x46,

        /// <summary> ERROR_REQ_NOT_ACCEP (71). </summary>
        RemoteRequestDenied = 0x47,

        /// <summary> ERROR_DISK_FULL (112). </summary>
        DiskFull = 0x70,

        /// <summary> ERROR_NEGATIVE_SEEK (131). </summary>
        NegativeSeek = 0x83,

        /// <summary> ERROR_SEEK_ON_DEVICE (132). </summary>
        SeekOnDeviceFailed = 0x84,

        /// <summary> ERROR_UNRECOGNIZED_VOLUME (1005). </summary>
        UnrecognizedVolume = 0x3ED,

        /// <summary> ERROR_FILE_INVALID (1006). </summary>
        InvalidFile = 0x3EE,

        /// <summary> ERROR_IO_DEVICE (1127). </summary>
        DiskOperationFailed = 0x467,

        /// <summary> ERROR_DISK_RESET_FAILED (1128). </summary>
        DiskResetFailed = 0x468,

        /// <summary> ERROR_DISK_CORRUPT (1393). </summary>
        DiskCorrupt = 0x571,

        /// <summary> ERROR_DEVICE_REMOVED (1617). </summary>
        DeviceRemoved = 0x651,

        /// <summary> The security error code 0x150A. </summary>
        Security = 0x150A
    }
}
