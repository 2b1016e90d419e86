using System;
using Siemens.Automation.ObjectFrame;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This filter is used to iterate over an IHmiObject tree.
    /// The root is one or more IHmiObjects, which could not be the root of the iteration.
    /// </summary>
    public class DescendantFilter : IMemberSelectorFilter, ICloneable
    {
        /// <summary>
        /// Start objects are kept as core objects, converted once when the filter is built.
        /// </summary>
        private IList<ICoreObject> m_StartObjects;
        private IHmiObjectMemberSelector m_MemberSelector;

        /// <summary>
        /// Initializes a new instance of the <see cref="DescendantFilter" /> class.
        /// </summary>
        /// <param name="startObject">The start object.</param>
        public DescendantFilter(IHmiObject startObject)
        {
            if (startObject == null)
            {
                throw new ArgumentNullException("startObject");
            }
            m_StartObjects = new List<ICoreObject>();
            // The conversion is called with true in every place shown here, so an object that
            // cannot be converted is handled the same way in both constructors.
            m_StartObjects.Add(HmiObjectConstants.GetCoreObjectFromObject(startObject, true));
        }
        public DescendantFilter(IEnumerable startObjects)
        {
            if (startObjects == null)
            {
                throw new ArgumentNullException("startObjects");
            }

            m_StartObjects = new List<ICoreObject>();
            foreach (object o in startObjects)
            {
                m_StartObjects.Add(HmiObjectConstants.GetCoreObjectFromObject(o, true));
            }
        }

        /// <summary>
        /// Returns a Clone from this Filter.
        /// </summary>
        /// <returns>
        /// Cloned filter.
        /// </returns>
        public object Clone()
        {
            // The clone rebuilds from the core objects, so the conversion is applied again to
            // values that were already converted.
            return new DescendantFilter((IEnumerable)m_StartObjects);
        }

        public IHmiObjectMemberSelector MemberSelector
        {
            get {return m_MemberSelector;}
            set {m_MemberSelector = value;}
        }

        /// <summary>
        /// This method checks if IHmiObject matched to the filter.
        /// </summary>
        /// <param name="hmiObject">IHmiObject to be filtered.</param>
        /// <returns>true if the object matches filter.</returns>
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            // This filter only limits iteration through its start objects and iterator, so
            // checking a single object is not offered.
            throw new NotSupportedException("MatchesFilter is not supported.");
        }
        /// <summary>
        /// Returns true because Iterate only over specific types will be done
        /// </summary>
        /// <returns>Always return true.</returns>
        public bool IterateOverSpecificTypes()
        {
            return true;
        }

        /// <summary>
        /// This filter do not return an filterexpression.
        /// </summary>
        /// <remarks>The descendentfilter do not provide a pathexpression. Therefore we can return here null. The additional filter in the chain will be called.</remarks>
        /// <param name="manager">Manager to which the select is connected.</param>
        /// <param name="iterator">Current used iterator.</param>
        /// <returns>Filter expression</returns>
        public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            // Null here lets the other filters in the chain supply the selection expression.
            return null;
        }
        public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            // The iterator is independent of the incoming iterator.
            Iterator result = new DescendantIterator(new IObjectTypeInfo[] { manager.ManagerInfo.PeObjectTypeInfo }, manager.Context.PeCoreContext);

            List<Iterator> resultList = new List<Iterator>();
            resultList.Add(result);
            return resultList;
        }

        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return m_StartObjects;
        }
    }
}
