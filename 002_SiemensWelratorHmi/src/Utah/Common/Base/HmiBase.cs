using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The host type that every HMI object type derives from: its full name and type id.
    /// </summary>
    public static class HmiBase
    {
        /// <summary>
        /// Full name of the host type.
        /// </summary>
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiBase";

        /// <summary>
        /// Id of the host type.
        /// </summary>
        public static readonly int TypeId = MetaSystem.TypeIdOf(FullName);
    }
}
