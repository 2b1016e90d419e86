/*
 * Translates exceptions raised during file system access into typed exceptions that carry a path,
 * the caller's message, a WinIOErrors value and the original exception. Each decode method asks
 * the access layer for the exception's HRESULT, keeps its low 16 bits as a Win32 error code and
 * picks an exception type by that code. The IOException decoder first tries to replace the given
 * path with a fuller one stored in the inner exception's Data, and turns codes it does not list
 * into a generic unknown exception. The unauthorized-access and security decoders return null for
 * codes they do not list. The class holds no state, so its methods can be called in any order.
 */
using System;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions
{
    internal static class ExceptionHandler
    {
        /// <summary>
        /// Decode an IOException to the user friendly Win32 Errors we could figure out.
        /// Logically this should be encapsulated in an extension method on IOExpceion but since the Interface does not actually allow us to implement any new methods, this is the best this area gets.
        /// </summary>
        internal static RobustFileServiceException DecodeIOException(IFileSystemAccessLayer fileSystemAccessLayer, string path, String message, System.IO.IOException inner)
        {
            // The path is resolved once, before the switch, so every mapped exception and the
            // fallback share the same value.
            string expectedPath = GetMorePrecisePath(path, inner);//i.e.the long file name instead of the possibly localized DOS 8.3 name
            // The HRESULT is read through the access layer and then cut to its low word; for
            // example HRESULT 0x80070020 yields 0x20 and reaches the sharing violation case below.
            var winError = HResultToErrorCode(fileSystemAccessLayer.GetHRForException(inner));

            // Each matching case returns at once, so there is no fall-through and the order of
            // cases has no effect; an unmatched code leaves the switch and reaches the fallback at
            // the end.
            switch (winError)
            {
                #region supportable exceptions
                // Every case passes inner along, so the original stack trace and HRESULT stay
                // reachable from the new exception.
                case 0x15:
                    return new DeviceNotReadyException(expectedPath, message, WinIOErrors.DeviceNotReady, inner);

                case 0x3ED:
                    return new UnrecognizedVolumeException(expectedPath, message, WinIOErrors.UnrecognizedVolume, inner);

                case 0x3EE:
                    return new InvalidFileException(expectedPath, message, WinIOErrors.InvalidFile, inner);

                case 0x2:
                    return new FileNotFoundException(expectedPath, message, WinIOErrors.FileNotFound, inner);

                case 0x3:
                    return new PathNotFoundException(expectedPath, message, WinIOErrors.ErrorPathNotFound, inner);

                case 649 + 968:
                    return new DeviceRemovedException(expectedPath, message, WinIOErrors.DeviceRemoved, inner);

                case 0x70:
                    return new Recoverable.Win32ErrorCodeExceptions.DiskFullException(expectedPath, message, WinIOErrors.DiskFull, inner);

                case 0x83:
                    return new NegativeSeekException(expectedPath, message, WinIOErrors.NegativeSeek, inner);

                case 0x84:
                    return new SeekOnDeviceFailedException(expectedPath, message, WinIOErrors.SeekOnDeviceFailed, inner);

                case 0x467:
                    return new DiskOperationFailedException(expectedPath, message, WinIOErrors.DiskOperationFailed, inner);

                case 0x468:
                    return new DiskResetFailedException(expectedPath, message, WinIOErrors.DiskResetFailed, inner);

                case 0x571:
                    return new CorruptedDiskException(expectedPath, message, WinIOErrors.DiskCorrupt, inner);

                case 0x27:
                    return new DiskHandleFullException(expectedPath, message, WinIOErrors.HandleDiskFull, inner);

                case 0x36:
                    return new NetworkBusyException(expectedPath, message, WinIOErrors.NetworkBusy, inner);

                case 0x39:
                    return new AdapterHardwareErrorException(expectedPath, message, WinIOErrors.AdapterHardwareError, inner);

                case 0x3a:
                    return new BadNetworkResponseException(expectedPath, message, WinIOErrors.BadNetworkResponse, inner);

                case 0x42:
                    return new BadDeviceTypeException(expectedPath, message, WinIOErrors.UnexpectedNetworkError, inner);

                case 0x44:
                    return new NameLimitExceededException(expectedPath, message, WinIOErrors.NameLimitExceeded, inner);

                case 0x45:
                    return new SessionsLimitExceededException(expectedPath, message, WinIOErrors.SessionsLimitExceeded, inner);

                case 0x46:
                    return new SharingPausedException(expectedPath, message, WinIOErrors.SharingPaused, inner);

                case 0x47:
                    return new RemoteRequestDeniedException(expectedPath, message, WinIOErrors.RemoteRequestDenied, inner);

                case 0x06:
                    return new InvalidHandleException(expectedPath, message, WinIOErrors.InvalidHandle, inner);

                case 0x20:
                    return new SharingViolationException(expectedPath, message, WinIOErrors.SharingViolation, inner);

                case 0x35:
                    return new BadNetworkPathException(expectedPath, message, WinIOErrors.BadNetworkPath, inner);

                case 0x37:
                    return new DeviceDoesNotExistException(expectedPath, message, WinIOErrors.DeviceDoesNotExist, inner);

                case 0x3B:
                    return new UnexpectedNetworkErrorException(expectedPath, message, WinIOErrors.UnexpectedNetworkError, inner);

                case 0x40:
                    return new NetworkNameDeletedException(expectedPath, message, WinIOErrors.NetworkNameDeleted, inner);

                case 0x41:
                    return new NetworkAccessDeniedException(expectedPath, message, WinIOErrors.NetworkAccessDenied, inner);

                case 0x43:
                    return new BadNetworkNameException(expectedPath, message, WinIOErrors.BadNetworkName, inner);

                case 206:
                    return new PathTooLongException(expectedPath, message, WinIOErrors.BadNetworkName, inner);

                case 0x54f:
                    return new CantAccessDomainInfoException(expectedPath, message, WinIOErrors.BadNetworkName, inner);

                // Unlike the other cases, this one passes the caller's path as given rather than
                // expectedPath.
                case 0x05: //access_denied
                    return new AccessDeniedException(path, message, WinIOErrors.UnauthorizedAccess, inner);

                #endregion
            }
            // Any code not listed, including zero from an HRESULT whose low word is empty, ends
            // here, still carrying the resolved path and the inner exception.
            return new UnknownRobustFileServiceException(expectedPath, message, inner);
        }

        /// <summary>
        /// Decode an UnauthorizedAccessException to the user friendly Win32 Errors we could figure out.
        /// </summary>
        internal static Exception DecodeUnauthorizedAccessException(IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, Exception inner)
        {
            // This uses the same low-word extraction as the IOException decoder, so an HRESULT
            // such as 0x80070005 reduces to 5.
            uint winError = HResultToErrorCode(fileSystemAccessLayer.GetHRForException(inner));
            // Only the access-denied code produces an exception; every other code makes the method
            // return null, leaving the caller to deal with the original exception.
            if (winError == 0x05) //access_denied
            {
                return new AccessDeniedException(path, message, WinIOErrors.UnauthorizedAccess, inner);
            }
            //The exception was was not supportable
            return null;
        }

        /// <summary>
        /// Decode a SecurityException to the user friendly Win32 Errors we could figure out.
        /// </summary>
        internal static Exception DecodeSecurityException(IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, Exception inner)
        {
            // The path here is used as given and is not resolved through GetMorePrecisePath.
            uint winError = HResultToErrorCode(fileSystemAccessLayer.GetHRForException(inner));
            // Only this single code maps to InsufficientFilePermissionsException with
            // WinIOErrors.Security; any other code returns null.
            if (winError == 0x150A) //security error
            {
                return new InsufficientFilePermissionsException(path, message, WinIOErrors.Security, inner);
            }
            //The exception was was not supportable
            return null;
        }

        /// <summary>
        /// For HRESULTs built from Win32 errors, the low 16 bits hold the original error code,
        /// while the severity and facility bits above them are dropped.
        /// </summary>
        private static uint HResultToErrorCode(int hResult)
        {
            // Masking a negative HRESULT still gives a value from 0 to 65535, so the cast to uint
            // cannot wrap; for example -2147024891 (0x80070005) becomes 5.
            return (uint)(hResult & 0xFFFF);
        }

        /// <summary>
        /// If the path was given as a short name (the sinnsloser 8.3 name resulting from ge localized Windows installations, we 
        /// can try to get the long name in the inner exception
        /// </summary>
        private static string GetMorePrecisePath(string path, Exception inner)
        {
            // The as cast yields null both when the FullPath entry is absent and when it holds a
            // non-string value, so an unexpected type is ignored instead of throwing.
            string realPath = inner.Data["FullPath"] as string;
            if (!string.IsNullOrEmpty(realPath))
            {
                return realPath;
            }
            // A missing, null or empty entry leaves the caller's path unchanged.
            return path;
        }
    }
}
