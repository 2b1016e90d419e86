using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// A host object collection in the order a custom comparer gives: it reads the inner collection,
    /// sorts the objects' comparables and serves the objects in that order. The order is taken again
    /// when the collection is refreshed.
    /// </summary>
    public class SortedCoreObjectCollection : ModifiedCoreObjectCollection
    {
        private readonly ICoreObjectCollection m_InnerCollection;
        private readonly ICoreObjectComparer m_Comparer;
        private ICoreObject[] m_Sorted;

        /// <summary>
        /// Initializes a new instance over a collection and the comparer that orders it.
        /// </summary>
        public SortedCoreObjectCollection(ICoreObjectCollection innerCollection, ICoreObjectComparer comparer)
        {
            if (innerCollection == null)
            {
                throw new ArgumentNullException("innerCollection");
            }
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            m_InnerCollection = innerCollection;
            m_Comparer = comparer;
        }

        protected override ICoreObjectCollection InnerCollection
        {
            get { return m_InnerCollection; }
        }

        private ICoreObject[] Sorted
        {
            get
            {
                if (m_Sorted == null)
                {
                    var comparables = new List<ICoreObjectComparable>();
                    var objects = new Dictionary<ICoreObjectComparable, ICoreObject>();
                    for (int index = 0; index < m_InnerCollection.Count; index++)
                    {
                        ICoreObject coreObject = m_InnerCollection.GetAt(index);
                        ICoreObjectComparable comparable = m_Comparer.GetComparable(coreObject, index);
                        comparables.Add(comparable);
                        objects[comparable] = coreObject;
                    }
                    comparables.Sort(m_Comparer);
                    m_Sorted = comparables.Select(comparable => objects[comparable]).ToArray();
                }
                return m_Sorted;
            }
        }

        protected override ICoreObject PrivateGetAt(int index)
        {
            return Sorted[index];
        }

        protected override ICoreObject PrivateGetCoreObjectFromObjectId(ObjectId value)
        {
            return m_InnerCollection[value];
        }

        protected override void PrivateCopyTo(Array array, int index)
        {
            Sorted.CopyTo(array, index);
        }

        protected override void PrivateRefresh()
        {
            m_Sorted = null;
            base.PrivateRefresh();
        }
    }
}
