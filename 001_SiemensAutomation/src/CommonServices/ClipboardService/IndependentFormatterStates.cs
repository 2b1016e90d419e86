/*
 * Flags for the state of an independent formatter. Each value is a distinct power of two, so Ok
 * and the error states can be combined.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// The internal state flags of an IIndependentFormatter.
    /// </summary>
    [Flags]
    [PublicUse]
    public enum IndependentFormatterStates
    {
        /// <summary>
        /// For example, UnresolvedObject | DataError = 16 | 128 = 144.
        /// </summary>
        None = 0,
        Ok = 1,
        UnsupportedHeaderFomatVersion = 2,
        UnsupportedDataFomatVersion = 4,
        MissingObjectResolver = 8,
        UnresolvedObject = 16,
        SynchronisationFailure = 32,
        HeaderError = 64,
        DataError = 128,
    }
}
