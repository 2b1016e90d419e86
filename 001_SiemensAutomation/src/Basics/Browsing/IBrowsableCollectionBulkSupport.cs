/*
 * Collapses bulk events on a collection; both parameters have defaults, false and null, so a
 * caller may pass neither.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableCollectionBulkSupport
    {
        bool CollapseBulkEvents(bool collectBrowsableCollectionHints = false,
            IBrowsableCollection parentBrowsableCollection = null);
    }
}
