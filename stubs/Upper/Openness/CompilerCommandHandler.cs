// Stand-in for the host DLC "Siemens.Automation.Openness.Services.Compiler.CommandHandler": the openness
// browsing extension to which a part hands the browsing of children it does not browse itself; it reads the
// parent's related objects under the relations asked for.
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Openness.Services.Compiler
{
    public sealed class CommandHandler : Siemens.Stubs.Upper.StandInDlc, IGenericBrowserBrowsingExtension
    {

        public bool SupportsMultiRelationQuery { get { return true; } }

        public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            return targetCollection;
        }

        public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parent == null) { throw new ArgumentNullException("parent"); }
            return parent.GetRelatedObjects(relationNames, filter, sorter, null, collectionBehavior);
        }
    }
}
