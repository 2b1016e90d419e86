using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    public partial class CoreObjectDataAccess
    {
        /// <summary>
        /// Gets how the linked objects of the object are read: as the store holds them.
        /// </summary>
        protected GetLinkedObjectsFlags Flags => GetLinkedObjectsFlags.None;
    }
}
