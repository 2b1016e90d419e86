/*
 * Lets a further service id share the instance of a primary entry with the same configuration. It
 * holds that primary entry and forwards instance creation to it, while its own lifecycle hooks
 * keep the base class's empty defaults.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    internal class SecondaryStartupEntry : ServiceStartupEntryBase
    {
        #region constructor
        internal SecondaryStartupEntry(PrimaryStartupEntry primaryStartupEntry)
            : base(primaryStartupEntry.Configuration)
        {
            this.Instance = primaryStartupEntry;
        }
        #endregion constructor

        #region properties
        internal object Instance { get;  set; }

        #endregion properties

        #region ServiceStartupEntryBase interface
        internal override void DoGetService(IContext context)
        {
            if (this.Instance == null)
            {
                throw new System.MissingMemberException("SecondaryStartupEntry", "Instance");
            }

            ((PrimaryStartupEntry)this.Instance).DoGetService(context);
        }
        #endregion ServiceStartupEntryBase interface
    }
}
