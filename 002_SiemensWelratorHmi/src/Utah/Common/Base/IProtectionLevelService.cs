/*
 * Stores an access-protected flag per core object and reads it back either by object or by string
 * token; the Try methods return a bool and deliver the flag as an out value.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IProtectionLevelService
	{
		bool TryGetProtectionLevel(string token, out bool accessProtected);
        bool TryGetProtectionLevel(ICoreObject coreObject, out bool accessProtected);
		void SetProtectionLevel(ICoreObject coreObject, bool accessProtected);
        void RemoveProtectionLevel(ICoreObject coreObject);
        string GetToken(ICoreObject coreObject);
	}
}
