using System.ComponentModel;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This converter changes its base converter during runtime
    /// according to the type of the property it serves.
    /// </summary>
    class HmiObjectHandleMultiTypeConverter : HmiMultiTypeConverter
    {
        /// <summary>
        /// One base converter per instance despite the s_ prefix; the field is not static.
        /// </summary>
        private HmiObjectHandleTypeConverter s_baseHmiObjectHandleTypeConverter = new HmiObjectHandleTypeConverter();

        protected override TypeConverter BaseConverter
        {
            get { return this.s_baseHmiObjectHandleTypeConverter; }
        }
    }
}
