/*
 * Immutable value that pairs a change callback with the root attribute name and the CoreMap path
 * it observes, as held in the distributor's subscription list.
 */
using System;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;

namespace Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling
{
    internal struct DynamicDataEventSubscription<IDT>
    {
        private readonly Action<object, ICoreMapComparisonResult<IDT>> s_Subscriber;
        private readonly string s_RootAttributeName;
        private readonly string s_CoreMapPathToObserve;

        internal DynamicDataEventSubscription(Action<object, ICoreMapComparisonResult<IDT>> subscriber, string rootAttributeName, string coreMapPathToObserve)
        {
            s_Subscriber = subscriber;
            s_RootAttributeName = rootAttributeName;
            s_CoreMapPathToObserve = coreMapPathToObserve;

        }
        internal Action<object, ICoreMapComparisonResult<IDT>> Subscriber
        {
            get { return s_Subscriber; }
        }
        internal string RootAttributeName
        {
            get { return s_RootAttributeName; }
        }
        internal string CoreMapPathToObserve
        {
            get { return s_CoreMapPathToObserve; }
        }

        /// <summary>
        /// Two subscriptions are equal only when callback, root attribute name and observed path
        /// all match; the callback comparison uses delegate equality, so the same method on the
        /// same target matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Subscriber.Equals(((DynamicDataEventSubscription<IDT>)obj).Subscriber) &&
                RootAttributeName.Equals(((DynamicDataEventSubscription<IDT>)obj).RootAttributeName) && 
                CoreMapPathToObserve.Equals(((DynamicDataEventSubscription<IDT>)obj).CoreMapPathToObserve);
        }
    }
}
