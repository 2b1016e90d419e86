namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Win32 error codes carried in HRESULTs.
    /// </summary>
    internal static class Win32Error
    {
        private const int FacilityWin32 = 7;

        /// <summary>
        /// The Win32 error code of an HRESULT of the Win32 facility (e.g. 0x80070020 gives 32);
        /// other HRESULTs are returned unchanged.
        /// </summary>
        internal static uint HResultToErrorCode(int hresult)
        {
            return ((hresult >> 16) & 0x1FFF) == FacilityWin32 ? (uint)(hresult & 0xFFFF) : (uint)hresult;
        }
    }
}
