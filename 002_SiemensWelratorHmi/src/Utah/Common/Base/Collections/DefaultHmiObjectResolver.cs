using System;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Resolves core objects with ObjectHandle
    /// and instantiates derived HMI types. If the
    /// collection is not created 'return base',
    /// the default resolver resolves the object
    /// handles into derived HMI types (e.g. Tag,
    /// with no connector)
    /// </summary>
    public class DefaultHmiObjectResolver : IHmiObjectResolver
    {
        private readonly SimpleCoreCollectionWrapper m_Collection;

        internal DefaultHmiObjectResolver(SimpleCoreCollectionWrapper collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            m_Collection = collection;
        }


        #region IHmiObjectResolver Members

        public IHmiObject ResolveHmiObject(ICoreObject coreObject)
        {
            // The base object is resolved first and replaced by its InstanceProxy unless the
            // collection returns base objects. A null result stays null.
            IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(coreObject, m_Collection.Device);
            if (hmiObject != null && !m_Collection.ReturnBase)
            {
                hmiObject = hmiObject.InstanceProxy;
            }

            return hmiObject;
        }

        #endregion
    }
}
