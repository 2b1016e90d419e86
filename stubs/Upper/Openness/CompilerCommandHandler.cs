// Stand-in for the host DLC "Siemens.Automation.Openness.Services.Compiler.CommandHandler": the openness
// browsing extension to which a part hands the browsing of children it does not browse itself; it reads the
// parent's related objects under the relations asked for.
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Openness.Services.Compiler
{
    public sealed class CommandHandler : IDlc, IGenericBrowserBrowsingExtension
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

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

        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }
}
