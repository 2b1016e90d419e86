/*
 * Command dispatcher DLC that registers a single CommonResetHandler and also acts as a generic
 * browser extension. It adds no extra children of its own. For child queries it finds the working
 * context through the parent, loads a compiler command handler DLC by its fixed name, and
 * delegates the query to that DLC, using the parent's attribute target as the new parent.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Openness;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
    public class HmiOpennessCommandService : CommandDispatcherDlc, IGenericBrowserBrowsingExtension
    {
        protected override BaseCommandHandler[] CreateCommandHandlers()
        {
            return new BaseCommandHandler[]
            {
                new CommonResetHandler()
            };
        }

        protected override CommandDispatcherDlc CloneInstance(CommandDispatcherDlc source)
        {
            return new HmiOpennessCommandService();
        }

        bool IGenericBrowserBrowsingExtension.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        IBrowsableCollection IGenericBrowserBrowsingExtension.GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            // The collection passed in is returned unchanged, so this extension contributes no
            // children.
            return targetCollection;
        }

        IBrowsableCollection IGenericBrowserBrowsingExtension.GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            // The parent must be a service provider so that IWorkingContextProvider can be
            // reached; otherwise InvalidOperationException is thrown.
            IServiceProvider serviceProvider = parent as IServiceProvider;
            if (serviceProvider == null)
                throw new InvalidOperationException();

            var workingContextProvider = serviceProvider.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider;
            if (workingContextProvider == null)
              throw new EnvironmentException(string.Format("The browsable type '{0}' does not support IWorkingContextProvider.", parent.GetBrowsableType().TypeName));
            // The DLC is loaded through the parent's working-context DlcManager and must implement
            // IGenericBrowserBrowsingExtension; otherwise an EnvironmentException is raised.
            var fallbackBrowserDlc = workingContextProvider.WorkingContext.DlcManager.Load("Siemens.Automation.Openness.Services.Compiler.CommandHandler") as IGenericBrowserBrowsingExtension;
            if (fallbackBrowserDlc == null)
              throw new EnvironmentException(string.Format("Business logic error: Could not load DLC '{0}.'", "Siemens.Automation.Openness.Services.Compiler.CommandHandler"));

            ICoreObject coreParent = null;
            ICoreObject browsable = parent as ICoreObject;
            if (browsable != null)
            {
              // For a core-object parent, the Target of its ICoreAttributes becomes the parent
              // handed on. If the parent is not a core object or lacks that attribute set, null is
              // passed instead.
              var attributeSet = browsable.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
              if (attributeSet != null)
                coreParent = attributeSet.Target;
            }
            return fallbackBrowserDlc.GetChildren((IBrowsable)coreParent, relationNames, filter,sorter, collectionBehavior);
        }
    }
}
