using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// <p>This interface extends the HmiObjectCollection and allow it to get the hmi-objects defined by the handles</p>
    /// <p>similiar to the itemManager but with special conditions because we have the type but not the path.</p>
    /// </summary>
    public interface IGetHmiCollection : IHmiObjectHandleEnumerable
    {
        /// <summary>
        /// Gets all hmi-objects that are referenced by the objects of the collection.
        /// </summary>
        /// <param name="returnBase"></param>
        /// <param name="preloadAttributeSets">An attribute set of preload attributes to "prefetch" with the
        /// loading of the object. The preload attributes are implementation dependend.</param>
        /// <returns>The hmiobjects.</returns>
        ICollection GetHmiObjects(bool returnBase, IAttributeSetInfo[] preloadAttributeSets);

        /// <summary>
        /// Gets all hmi-objects that are referenced by the objects of the collection.
        /// <param name="commandParams">Specifies parameter for getting the hmi-objects.</param>
        /// </summary>
        /// <returns>The hmiobjects.</returns>
        ICollection GetHmiObjects(IHmiObjectCollectionParams collectionParams);

        /// <summary>
        /// Gets all core-object that are referenced by the objects of the collection.
        /// </summary>
        /// <returns>The hmiobjects.</returns>
        ICollection GetHmiObjectHandles();
    }
}
