/*
 * Adapter built with a null base argument whose current Type lives in an explicit auto-property,
 * reachable only through IMultiChooserTypeProvider.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public sealed class MultiChooserUITypeAdapter : UITypeAdapter, IMultiChooserTypeProvider
    {
        public MultiChooserUITypeAdapter()
            : base(null)
        {
        }

        Type IMultiChooserTypeProvider.CurrentType { get; set; }
    }
}
