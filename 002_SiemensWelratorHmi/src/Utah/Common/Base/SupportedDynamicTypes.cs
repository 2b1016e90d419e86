using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Supported dynamic types of an object.
    /// </summary>
	[Flags]
    public enum SupportedDynamicTypes
    {
        /// <summary>
        /// None dynamic type.
        /// </summary>
        None = 0,
        /// <summary>
        /// Tag type.
        /// </summary>
        Tag = 1,
        /// <summary>
        /// Script type.
        /// </summary>
        Script = 2,
        /// <summary>
        /// Report script type.
        /// </summary>
        ReportScript = 4,
        /// <summary>
        /// Animation type.
        /// </summary>
        Animation = 8,
        /// <summary>
        /// Report tag type.
        /// </summary>
        ReportTag = 16,
        /// <summary>
        /// All combined types except report types.
        /// </summary>
        All = Tag | Script | Animation,
        /// <summary>
        /// All combined types incl. report types.
        /// </summary>
        AllWithReport = Tag | Script | Animation | ReportScript | ReportTag
    }
}
