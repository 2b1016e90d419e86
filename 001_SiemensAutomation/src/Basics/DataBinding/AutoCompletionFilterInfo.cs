/*
 * Carries the text typed for auto-completion filtering together with the reason the filter was
 * triggered, as two unchecked settable properties.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    [PublicImplements]
    public class AutoCompletionFilterInfo
    {
        public string FilterText
        {
            get;
            set;
        }

        public AutoCompletionFilterReason FilterReason
        {
            get;
            set;
        }
    }
}
