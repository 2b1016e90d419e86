/*
 * Presents a collection of browsable elements as one property container. Property lookup and the
 * property-name list are built on each read from every element's IPropertyContainer service, and
 * change notifications raised by elements are forwarded as one ObjectChanged event. Subscribers
 * live in an event held by an internal EventManager: the first subscription hooks the elements,
 * dropping the last one unhooks them, and Dispose unhooks them and disposes the manager. Derived
 * classes can suspend forwarding, and force-raising ignores that suspension.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ComponentContracts;
using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicUse]
    public class BrowsableCollectionPropertyContainer : IPropertyContainer, IDisposable
    {
        #region Members

        private const string ObjectChangedEventName = "BrowsableCollectionPropertyContainer.ObjectChanged";

        /// <summary>
        /// Only gates InvokeObjectChangedEvent; ForceInvokeObjectChangedEvent ignores it.
        /// </summary>
        private bool m_EventsOn = true;
        private readonly IBrowsableCollection m_BrowsableCollection;
        private readonly EventManager m_EventManager;
        /// <summary>
        /// Keeps element handlers attached at most once however many outside subscribers add
        /// themselves, and lets unregistering skip work when nothing is attached.
        /// </summary>
        private bool m_ElementsRegistered = false;
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool m_Disposed = false;
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableCollectionPropertyContainer"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public BrowsableCollectionPropertyContainer(IBrowsableCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            m_BrowsableCollection = collection;

            m_EventManager = new EventManager(null, null);
        }

        /// <summary>
        /// Releases the managed resources used by this <see cref="BrowsableCollectionPropertyContainer"/>
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><code>true</code> to release both managed and unmanaged resources; 
        /// <code>false</code> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                // Element events are unhooked here so the elements stop calling back into a
                // disposed container.
                if (disposing)
                {
                    // get rid of managed resources
                    UnregisterObjectChanged();
                    m_EventManager.Dispose();
                }

                m_Disposed = true;
            }
        }

        #endregion

        #region IPropertyContainer Members

        /// <summary>
        /// Builds a fresh adapter on each read, so elements added to or removed from the collection
        /// are seen next time. Elements without a container service are skipped; an empty
        /// collection yields an adapter over an empty list.
        /// </summary>
        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get
            {
                IList<IPropertyContainer> propertyContainers = new List<IPropertyContainer>();
                for (int i = 0; i < m_BrowsableCollection.Count; i++)
                {
                    IPropertyContainer propertyContainer = ServiceProviderHelper.AccessService<IPropertyContainer>(m_BrowsableCollection[i]);
                    if (propertyContainer != null)
                    {
                        propertyContainers.Add(propertyContainer);
                    }
                }
                return new CommonPropertyAdapter(name, propertyContainers);
            }
        }

        /// <summary>
        /// Returns the union of all elements' property names, or null rather than an empty list
        /// when no element contributes any.
        /// </summary>
        IList<string> IPropertyContainer.Properties
        {
            get
            {
                Dictionary<string, string> propertyContainers = new Dictionary<string, string>();
                for (int i = 0; i < m_BrowsableCollection.Count; i++)
                {
                    IPropertyContainer propertyContainer = ServiceProviderHelper.AccessService<IPropertyContainer>(m_BrowsableCollection[i]);
                    if (propertyContainer != null)
                    {
                        foreach (string propertyname in propertyContainer.Properties)
                        {
                            // Assigning by key collapses duplicates: elements with {Name, Type}
                            // and {Name, Size} give the three names Name, Type and Size.
                            propertyContainers[propertyname] = propertyname;
                        }
                    }
                }
                if (propertyContainers.Count > 0)
                {
                    return new List<string>(propertyContainers.Keys);
                }
                else
                {
                    return null;
                }
            }
        }

        event EventHandler IPropertyContainer.ObjectChanged
        {
            add
            {
                // Passes true here, while remove and raise pass false and must cope with a null
                // result.
                IEvent objectChangedEvent = m_EventManager.GetEvent(ObjectChangedEventName, true, EventPromoteFlags.This);

                if (objectChangedEvent != null)
                {
                    objectChangedEvent.Targets += value;
                    // Runs on each add, but the m_ElementsRegistered flag keeps element handlers
                    // from being attached twice.
                    RegisterObjectChanged();
                }
            }
            remove
            {
                IEvent objectChangedEvent = m_EventManager.GetEvent(ObjectChangedEventName, false, EventPromoteFlags.This);

                if (objectChangedEvent != null)
                {
                    objectChangedEvent.Targets -= value;

                    // Element handlers stay attached until the last outside subscriber is gone.
                    if (!objectChangedEvent.HasTargets)
                    {
                        UnregisterObjectChanged();
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        protected void SuspendEvents()
        {
            m_EventsOn = false;
        }

        protected void ResumeEvents()
        {
            m_EventsOn = true;
        }

        protected void InvokeObjectChangedEvent(EventArgs args)
        {
            if (m_EventsOn)
            {
                ForceInvokeObjectChangedEvent(args);
            }
        }

        protected void ForceInvokeObjectChangedEvent(EventArgs args)
        {
            IEvent objectChangedEvent = m_EventManager.GetEvent(ObjectChangedEventName, false, EventPromoteFlags.This);

            if (objectChangedEvent != null && objectChangedEvent.HasTargets)
            {
                objectChangedEvent.Targets.Invoke(this, args);
            }
        }

        #endregion

        #region Private Methods

        private void RegisterObjectChanged()
        {
            if (!m_ElementsRegistered)
            {
                // Hooks only elements that themselves implement IPropertyContainer, whereas the
                // indexer and Properties ask ServiceProviderHelper for the container. The set of
                // elements hooked is the one present at registration time.
                foreach (IBrowsable browsable in m_BrowsableCollection)
                {
                    if (browsable is IPropertyContainer propertyContainer)
                    {
                        propertyContainer.ObjectChanged += HandleElementObjectChanged;
                    }
                }
                m_ElementsRegistered = true;
            }
        }

        private void UnregisterObjectChanged()
        {
            // Walks the collection as it is now, so it reaches only elements that are still in it.
            if (m_ElementsRegistered)
            {
                foreach (IBrowsable browsable in m_BrowsableCollection)
                {
                    if (browsable is IPropertyContainer propertyContainer)
                    {
                        propertyContainer.ObjectChanged -= HandleElementObjectChanged;
                    }
                }
                m_ElementsRegistered = false;
            }
        }

        /// <summary>
        /// Forwards the element's event arguments unchanged, but raises the event with this
        /// container as sender. Suspension via SuspendEvents applies here.
        /// </summary>
        private void HandleElementObjectChanged(object sender, EventArgs e)
        {
            InvokeObjectChangedEvent(e);
        }

        #endregion
    }
}
