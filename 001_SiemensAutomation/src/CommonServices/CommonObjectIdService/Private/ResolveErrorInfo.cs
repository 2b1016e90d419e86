/*
 * Immutable pair recording why a resolve failed and which resolver id was involved. Both values
 * are fixed in the constructor and only read afterwards.
 */
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class ResolveErrorInfo
    {
        private readonly ResolveErrorType m_ErrorType;
        private readonly string m_ResolverId;

        internal ResolveErrorType ErrorType
        {
            get { return m_ErrorType; }
        }

        internal string ResolverId
        {
            get { return m_ResolverId; }
        }

        internal ResolveErrorInfo(ResolveErrorType errorType, string resolverId)
        {
            m_ErrorType = errorType;
            m_ResolverId = resolverId;
        }
    }
}
