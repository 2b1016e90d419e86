// Stand-in for the engineering version of the openness object model (Siemens.Automation.Openness.ObjectModel):
// the version of the engineering that hosts the plug-ins. The host that these stand-ins play is version 15.1,
// the first whose HMI devices have the HMI target runtime (HmiApplicationRtId.HmiTargetRtId).
using System;

namespace Siemens.Automation.Openness.ObjectModel
{
    public static class EngineeringVersion
    {
        private static readonly Version s_current = new Version(15, 1, 0, 0);

        public static Version GetCurrentVersion()
        {
            return s_current;
        }
    }
}
