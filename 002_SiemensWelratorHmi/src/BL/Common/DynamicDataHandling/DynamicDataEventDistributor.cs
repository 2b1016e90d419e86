/*
 * Forwards saved attribute changes of one core object to subscribed callbacks. OnModelChanged
 * filters the notification first. GetDataResults then compares the old and current dictionary of
 * the root attribute through the comparer, and GetLinkResults asks the link change resolver which
 * records hold changed links. DispatchEvents merges both results, and NotifyConsumers calls each
 * subscription whose observed path appears as a parent path in the merged result. All
 * subscriptions share one root attribute name, which the first Subscribe fixes; the comparer is
 * built lazily from their observed paths and dropped on each Subscribe or Unsubscribe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;

namespace Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling
{
    public class DynamicDataEventDistributor<IDT> : IBusinessLogicNotification, IDynamicDataEventDistributor
    {
        /// <summary>
        /// Suffix of an attribute set's full name that GetLinkResults uses to classify an attribute
        /// change as a link change.
        /// </summary>
        private const string s_NameOfIPropertyDynamicLinkExpandoAttributes = "IPropertyDynamicLinkExpandoAttributes";
        private readonly ICoreObject s_CoreObject;
        private readonly Type s_DataAttributeSetType;
        private readonly string s_UniqueIdentifierFieldName;
        /// <summary>
        /// Subscriptions are value types; they are copied into an array before callbacks run, so
        /// handlers may change this list.
        /// </summary>
        private readonly List<DynamicDataEventSubscription<IDT>> s_Subscriptions; 
        /// <summary>
        /// Set by the first Subscribe; later subscriptions must use the same name, and it stays set
        /// after every subscription has been removed.
        /// </summary>
        private string m_rootAttributeName;
        /// <summary>
        /// Built lazily by Comparer; a comparer passed to the constructor is also cleared by
        /// ResetComparer at the next Subscribe or Unsubscribe and then replaced by a
        /// CoreMapComparer.
        /// </summary>
        private ICoreMapComparer<IDT> m_comparer;
        private IDynamicDataLinkChangeResolver<IDT> m_linkChangeResolver;

        #region constructor
        public DynamicDataEventDistributor(ICoreObject coreObject, Type dataAttributeSetType, string uniqueIdFieldName)
        {
            s_CoreObject = coreObject;
            s_DataAttributeSetType = dataAttributeSetType;
            s_UniqueIdentifierFieldName = uniqueIdFieldName;
            s_Subscriptions = new List<DynamicDataEventSubscription<IDT>>();
        }

        /// <summary>
        /// Takes a comparer and link change resolver to use instead of the lazily created defaults.
        /// </summary>
        public DynamicDataEventDistributor(ICoreObject coreObject, Type dataAttributeSetType, string uniqueIdFieldName, ICoreMapComparer<IDT> comparer, IDynamicDataLinkChangeResolver<IDT> linkChangeResolver)
        {
            s_CoreObject = coreObject;
            s_DataAttributeSetType = dataAttributeSetType;
            s_UniqueIdentifierFieldName = uniqueIdFieldName;
            m_comparer = comparer;
            m_linkChangeResolver = linkChangeResolver;
            s_Subscriptions = new List<DynamicDataEventSubscription<IDT>>();
        }
        #endregion

        #region properties
        protected ICoreMapComparer<IDT> Comparer
        {
            get
            {
                if (m_comparer == null)
                {
                    // The comparer only watches the paths that current subscribers observe; two
                    // subscriptions on the same path add it once.
                    string[] distinctPaths = s_Subscriptions.Select(subscription => subscription.CoreMapPathToObserve).Distinct().ToArray();
                    m_comparer = new CoreMapComparer<IDT>(s_UniqueIdentifierFieldName, distinctPaths);
                }
                return m_comparer;
            }
        } 

        protected IDynamicDataLinkChangeResolver<IDT> LinkChangeResolver
        {
            get
            {
                if (m_linkChangeResolver == null)
                {
                    // Created once and kept, since unlike the comparer it does not depend on the
                    // subscription list.
                    m_linkChangeResolver = new DynamicDataLinkChangeResolver<IDT>(s_UniqueIdentifierFieldName);
                }
                return m_linkChangeResolver;
            }
        }
        #endregion

        #region interface implementation
        /// <summary>
        /// Called when business logic relevant model changes occur on attribute set level.
        /// </summary>
        /// <param name="notificationType">Provides how the change was notified.</param><param name="modelChangeTypes">The flags that led to notification.</param><param name="modelChanges">All made model changes.</param>
        public void OnModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            if (modelChanges == null) { return; }
            IObjectChanges objectChanges = modelChanges.GetObjectChanges(s_CoreObject.Id);
            // Only notifications after a save that carry the attribute flag, involve this core
            // object and arrive while someone is subscribed go on; a BeforeSave notification or
            // one with no subscribers is ignored.
            if (objectChanges == null || notificationType != NotificationType.AfterSave || !modelChangeTypes.HasFlag(ModelChangeTypes.Attribute) || s_Subscriptions.Count == 0)
            {
                return;
            }
            // Data and link results come from the same change list and are dispatched together, so
            // a save that touches both gives each consumer one callback.
            IEnumerable<IAttributeChange> attributeChanges = objectChanges.GetChangedAttributes();
            ICoreMapComparisonResult<IDT> dataResults = GetDataResults(attributeChanges);
            ICoreMapComparisonResult<IDT> linkResults = GetLinkResults(attributeChanges);
            DispatchEvents(dataResults, linkResults);               
        }

        /// <summary>
        /// keep track of all potential consumers
        /// </summary>
        /// <param name="dataExpandoAttributeName">The root attribute name</param>
        /// <param name="coreMapPathToObserve">The CoreMap path to observe, standart value is root attributename + "/RECORD" with RECORD for all table data under the root attribute</param>
        /// <param name="callBack">a callback method which will be called on any changes in any sub data section of the dictionary.</param>
        /// <typeparam name="IT"></typeparam>
        public void Subscribe<IT>(string dataExpandoAttributeName, string coreMapPathToObserve, Action<object, ICoreMapComparisonResult<IT>> callBack)
        {
            // Example: after subscribing with "A", subscribing with "B" throws, while another "A"
            // subscription with a different path is accepted.
            if (m_rootAttributeName != null && !m_rootAttributeName.Equals(dataExpandoAttributeName))
            {
                throw new ArgumentException("Cannot subscribe to several different root attribute in the current solution", "dataExpandoAttributeName");
            }
            // This check makes IT and IDT the same type, so Convert.ChangeType below hands back
            // the same subscription instead of converting it.
            if (typeof(IT) != typeof(IDT))
            {
                throw new ArgumentException("Id field types do not match.");
            }

            var subscriber = new DynamicDataEventSubscription<IT>(callBack, dataExpandoAttributeName, coreMapPathToObserve);
            var subscriberID = (DynamicDataEventSubscription<IDT>)Convert.ChangeType(subscriber, typeof(DynamicDataEventSubscription<IDT>));
            s_Subscriptions.Add(subscriberID);
            // The comparer must be rebuilt so that its path list includes the new subscription's
            // path.
            ResetComparer();
            m_rootAttributeName = dataExpandoAttributeName;
        }

        /// <summary>
        /// tell the dispatcher we are not interested anymore
        /// </summary>
        /// <param name="callBack">the callback method which should be removed from the notification system</param>
        public void Unsubscribe<IT>(Action<object, ICoreMapComparisonResult<IT>> callBack)
        {
            if (callBack == null)
            {
                throw new ArgumentNullException("callBack");
            }
            if (typeof(IT) != typeof(IDT))
            {
                throw new ArgumentException("Id field types do not match.");
            }

            // Delegate equality compares target and method, so every subscription of this callback
            // is removed, whatever path it observed.
            s_Subscriptions.RemoveAll(subscription => callBack.Equals(subscription.Subscriber));
            ResetComparer();
        }

        #endregion

        #region private methods
        private ICoreMapComparisonResult<IDT> ProcessDataChange(IAttributeChange attrChange)
        {
            // New values are read from the live attribute set, while old values come from the
            // change record.
            var dataParent = s_CoreObject.GetAttributeSet(s_DataAttributeSetType) as IGenericAttributeSet;

            if (dataParent == null)
            {
                throw new InvalidOperationException("dataParent must have IPropertyDynamicExpandoAttributes set");
            }
            var oldValues = attrChange.GetOldValue() as IDictionary;
            var newValues = dataParent.GetAttribute(attrChange.AttributeName) as IDictionary;

            return Comparer.Compare(oldValues, newValues, false);
        }
    
        private ICoreMapComparisonResult<IDT> ProcessLinkChanges(List<IAttributeChange> linkChanges)
        {
            // Starts from an empty result so that the records found under each root attribute can
            // be appended to it.
            ICoreMapComparisonResult<IDT> rootAttributeChanges = new CoreMapComparisonResult<IDT>(null, null, "Id");
            var dataParent = s_CoreObject.GetAttributeSet(s_DataAttributeSetType) as IGenericAttributeSet;
            // Subscribe allows only one root attribute name, so this loop runs at most once; a
            // root attribute that is missing or is not a dictionary contributes nothing.
            foreach (string rootAttributeName in s_Subscriptions.Cast<DynamicDataEventSubscription<IDT>>().Select(r => r.RootAttributeName).Distinct())
            {
                var rootAttribute = dataParent.GetAttribute(rootAttributeName) as IDictionary;
                if (rootAttribute != null)
                {
                    ICoreMapComparisonResult<IDT> rootAttributeRecordIds = LinkChangeResolver.FindCoreMapNodesWithModifiedLinks(rootAttribute, linkChanges);
                    rootAttributeChanges = rootAttributeChanges.Append(rootAttributeRecordIds);
                }
            }
            return rootAttributeChanges;
        }

        private void NotifyConsumers(ICoreMapComparisonResult<IDT> totalResults)
        {
            // Iterating a copy lets a callback subscribe or unsubscribe without modifying the list
            // being enumerated.
            DynamicDataEventSubscription<IDT>[] subscribersToNotify = GetCopyOfSubscriptionsForForeach();
            foreach (DynamicDataEventSubscription<IDT> subscription in subscribersToNotify)
            {
                // A subscription is called when any added, modified or removed record has a parent
                // path equal to its observed path; it receives the whole merged result, including
                // records under other paths.
                if (totalResults.ModifiedRecordIds.Any(r => r.ParentPath.Equals(subscription.CoreMapPathToObserve)) ||
                    totalResults.AddedRecordIds.Any(r => r.ParentPath.Equals(subscription.CoreMapPathToObserve)) ||
                    totalResults.RemovedRecordIds.Any(r => r.ParentPath.Equals(subscription.CoreMapPathToObserve)))
                {
                    subscription.Subscriber(this, totalResults);
                }
            }
        }

        private ICoreMapComparisonResult<IDT> GetLinkResults(IEnumerable<IAttributeChange> attributeChanges)
        {
            ICoreMapComparisonResult<IDT> linkResults = new CoreMapComparisonResult<IDT>(null, null, "Id");

            //link changes
            IEnumerable<IAttributeChange> linkChanges = attributeChanges.Where(a => a.AttributeSetInfo.FullName.EndsWith(s_NameOfIPropertyDynamicLinkExpandoAttributes));
            // Every change whose attribute set name ends with the link suffix counts, whatever its
            // attribute name; the list is materialized once and passed to the resolver.
            if (linkChanges != null && linkChanges.Count() > 0)
            {
                linkResults = ProcessLinkChanges(linkChanges.ToList());
            }
            return linkResults;
        }

        private ICoreMapComparisonResult<IDT> GetDataResults(IEnumerable<IAttributeChange> attributeChanges)
        {
            ICoreMapComparisonResult<IDT> dataChanges = new CoreMapComparisonResult<IDT>(null, null, "Id");
            //data changes
            IAttributeChange dataChange = attributeChanges.SingleOrDefault(a => a.AttributeSetInfo.FullName.EndsWith(s_DataAttributeSetType.Name) && m_rootAttributeName.Equals(a.AttributeName));
            if (dataChange != null)
            {
                dataChanges = ProcessDataChange(dataChange);
            }
            return dataChanges;
        }

        private void DispatchEvents(ICoreMapComparisonResult<IDT> dataResults, ICoreMapComparisonResult<IDT> linkResults)
        {
            // Consumers are notified only when at least one of the two results contains changes.
            if (dataResults.HasChanges() || linkResults.HasChanges())
            {
                ICoreMapComparisonResult<IDT> totalResults = dataResults.Append(linkResults);
                NotifyConsumers(totalResults);
            }
        }             

        private void ResetComparer()
        {
            m_comparer = null;
        }

        private DynamicDataEventSubscription<IDT>[] GetCopyOfSubscriptionsForForeach()
        {
            var subscribersToNotify = new DynamicDataEventSubscription<IDT>[s_Subscriptions.Count];
            s_Subscriptions.CopyTo(subscribersToNotify);
            return subscribersToNotify;
        }
        #endregion
    }
}
