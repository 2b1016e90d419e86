using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Project;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Handle implementation for GenericBrowsable softlink objects in HMI DB.
    /// </summary>
    internal class HmiSoftlinkHandleImpl : HmiSoftlinkHandle
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiSoftlinkHandleImpl"/> class.
        /// </summary>
        /// <param name="softlink"> A HmiSoftlink</param>
        /// <param name="hmiTypeFullName">The full name of the Hmi type of the handle to create.</param>
        /// <param name="device">The device affected by the handle.</param>
        internal HmiSoftlinkHandleImpl(HmiSoftlink softlink, string hmiTypeFullName, IHmiObject device)
            : base(softlink, hmiTypeFullName, device)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiSoftlinkHandleImpl"/> class.
        /// </summary>
        /// <param name="browsable">The blue browsable folder or object.</param>
        /// <param name="hmiTypeFullName">The full name of the Hmi type of the handle to create.</param>
        /// <param name="device">The device affected by the handle.</param>
        internal HmiSoftlinkHandleImpl(IBrowsable browsable, string hmiTypeFullName, IHmiObject device)
            : base(GetSoftlinkFromBrowsable(browsable), hmiTypeFullName, device)
        {
        }

        #endregion

        #region Softlink helpers

        /// <summary>
        /// Creates the HmiSoftlink from GenericBrowser for a given browsable object.
        /// </summary>
        /// <param name="browsable">The GenericBrowser object</param>
        /// <returns>A new HmiSoftlink for the given object.</returns>
        private static HmiSoftlink GetSoftlinkFromBrowsable(IBrowsable browsable)
        {
            // Get the coreobject from the browsable tree.

            ICoreObject coreObject = GetCoreParent(browsable);

            // The softlink pairs the browsable with the nearest core object found above it in the
            // browse tree.
            return HmiSoftlink.CreateSoftlink(browsable, coreObject);
        }

        /// <summary>
        /// Gets the hierarchical core parent of the browsable.
        /// </summary>
        /// <param name="browsable">The browsable object to check.</param>
        /// <returns>The core object as parent of the given browsable.</returns>
        private static ICoreObject GetCoreParent(IBrowsable browsable)
        {
            // A browsable that already carries a core object is its own core parent, so the walk
            // up the tree is skipped.
            ICoreObject coreObject = browsable.GetService<ICoreObject>();

            // Walks parent links until a core object appears; GetBrowsableParent throws if a level
            // has zero or several parents, so the loop ends either with a core object or an
            // exception.
            while (coreObject == null && browsable != null)
            {
                browsable = GetBrowsableParent(browsable);
                coreObject = browsable.GetService<ICoreObject>();
            }

            return coreObject;
        }

        /// <summary>
        /// Gets the parent browsable of a given browsable object.
        /// </summary>
        /// <param name="browsable">The browsable object to check.</param>
        /// <returns>The parent browsable of the given browsable.</returns>
        private static IBrowsable GetBrowsableParent(IBrowsable browsable)
        {
            // The related-object collection is disposable, so it is released once the single
            // parent has been read from it.
            using (IBrowsableCollection relatedObjects = browsable.GetRelatedObjects(new[] { "Parent" }, null, null))
            {
                // Exactly one parent is required; a root with no parent or an object with several
                // both throw, so the upward walk never guesses.
                if (relatedObjects.Count != 1)
                {
                    throw new InvalidOperationException("More than one or no parent.");
                }

                return relatedObjects[0];
            }
        }
        #endregion
    }
}
