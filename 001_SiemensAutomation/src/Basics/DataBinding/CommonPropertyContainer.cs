using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// This class is a property conatiner service, which supports more than one instance
	/// </summary>
	[PublicImplements]
	public class CommonPropertyContainer : IPropertyContainer, IDisposable
	{

		#region members

		/// <summary>
		/// All PropertyContainers of the browasble collection container
		/// </summary>
		private BrowsableCollectionContainer m_BrowsableCollectionContainer = null;

		/// <summary>
		/// filter all properties of the list
		/// </summary>
		private List<IPropertyContainer> m_PropertyContainers = null;

		/// <summary>
		/// all registered properties of the container
		/// </summary>
		private Dictionary<string, string> m_PropertieNames = null;

		#endregion 

		#region properties

		/// <summary>
		/// all properties of the browasble collection container
		/// </summary>
		protected BrowsableCollectionContainer BrowsableCollectionContainer
		{
			get { return m_BrowsableCollectionContainer; }
			set { m_BrowsableCollectionContainer = value; }
		}

		/// <summary>
		/// The list of PropertyContainers
		/// </summary>
		protected IList<IPropertyContainer> PropertyContainers
		{
			get
			{
				// A null list means the selection changed or nothing has been built yet. It is
				// rebuilt here on the next access.
				if (m_PropertyContainers == null)
				{
					// Dropping the cached names forces PropertieNames to collect them again from
					// the new list, so names from the previous selection do not survive a rebuild.
					m_PropertieNames = null;

					// check that the BrowsableCollection is set and has properties
					if (BrowsableCollectionContainer == null)
						return null;
					if (BrowsableCollectionContainer.Count == 0)
						return null;

					m_PropertyContainers = new List<IPropertyContainer>();

					// only checks the selected items		
					for (int i = 0; i < this.BrowsableCollectionContainer.CountCollections; i++)
					{
						IPropertyContainer container = null;

						IBrowsableCollection browsableCollection = this.BrowsableCollectionContainer.GetCollection(i);
						if (browsableCollection is IServiceProvider)
						{
							container = (browsableCollection as IServiceProvider).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
						}

						if (container == null)
						{
							IBrowsableCollection browsable = this.BrowsableCollectionContainer.GetCollection(i);
							if (browsable is IServiceProvider)
							{
								container = (browsable as IServiceProvider).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
							}
						}

						// Collections that offer no IPropertyContainer are skipped. The list can
						// therefore be shorter than CountCollections, or empty but not null.
						if (container != null)
						{
							this.m_PropertyContainers.Add(container);
							// CleanPropertyContainers removes this subscription before the list is
							// dropped. Without that, every rebuild would add another handler and
							// ObjectChanged would be raised more than once per change.
							container.ObjectChanged += new EventHandler(propertyContainer_ObjectChanged);
						}
					}
				}

				return this.m_PropertyContainers;
			}
		}

		/// <summary>
		/// Holds all the properties name in a single Dictionary
		/// </summary>
		protected Dictionary<string, string> PropertieNames
		{
			get
			{
				if (m_PropertieNames == null)
				{
					// The result is the union of all names, not the intersection. The indexer
					// assignment ignores duplicates where Add would throw. Example: containers
					// with {A, B} and {B, C} give A, B, C.
					m_PropertieNames = new Dictionary<string, string>();
					for (int i = 0; i < PropertyContainers.Count; i++)
					{
						IPropertyContainer propertyContainer = PropertyContainers[i];
						if (propertyContainer != null)
						{
							foreach (string propertyName in propertyContainer.Properties)
							{
								m_PropertieNames[propertyName] = propertyName;
							}
						}
					}
				}

				return m_PropertieNames;
			}
		}

		#endregion 

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CommonPropertyContainer"/> class, and adjusts the
		/// properties to the browsable collections container object.
		/// </summary>
		/// <param name="browsableCollectionContainer">The Browsable collection container object.</param>
		public CommonPropertyContainer(BrowsableCollectionContainer browsableCollectionContainer)
		{
			// set properties
			this.BrowsableCollectionContainer = browsableCollectionContainer;

			// register the property changed event
			this.RegisterEvents();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommonPropertyContainer"/> class, and sets the 
		/// browsable collection of the wrapper class.
		/// </summary>
		/// <param name="browsableCollection">The Browsable collection object.</param>
		public CommonPropertyContainer(IBrowsableCollection browsableCollection) : this(new BrowsableCollectionContainer(browsableCollection))
		{ }

		#endregion 

		#region IPropertyContainer Members

		/// <summary>
		/// Gets the value of a selected Property.
		/// </summary>
		/// <param name="name">Name of the Property.</param>
		/// <returns>
		/// A <see cref="IPropertyAdapter"/> representing the property value, or null, if the property not exists.
		/// </returns>
		public IPropertyAdapter this[string name]
		{
			get
			{
				IPropertyAdapter propertyValue = null;

				IList<string> properties = this.Properties;
				if (properties != null && properties.Contains(name))
				{
					// A new adapter over all containers is created on every lookup. Nothing is
					// cached per name.
					propertyValue = new CommonPropertyAdapter(name, this.PropertyContainers);
				}

				return propertyValue;
			}
		}

		/// <summary>
		/// Gets the names of all properties, or null if there are none.
		/// </summary>
		/// <returns></returns>
		public IList<string> Properties
		{
			// PropertyContainers is tested before PropertieNames because PropertieNames reads its
			// Count without a null check.
			get
			{
				// If there are properties, create an array of the size of the properties count
				// finally returns all the properties as series of dictionary
				if (PropertyContainers != null && PropertieNames != null && PropertieNames.Count > 0)
				{
					// A copy is returned so callers cannot change the cached dictionary. No names
					// gives null, not an empty array.
					string[] returnResult = new string[PropertieNames.Count];

					PropertieNames.Keys.CopyTo(returnResult, 0);

					return returnResult;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a Property value with a special type.
		/// </summary>
		/// <param name="name">Name of the Property.</param>
		/// <param name="type">Type of the Property.</param>
		/// <returns>The converted value, or null if the property is not available or cannot be converted.</returns>
		public object GetPropertyValue(string name, Type type)
		{
			IPropertyAdapter property = this[name];
			if (property != null)
			{
				TypeConverter typeConverter = property.TypeConverter;
				// Null is returned both for an unknown name and for a converter that cannot
				// produce the requested type.
				if (typeConverter != null && typeConverter.CanConvertTo(type))
				{
					return typeConverter.ConvertTo(property.PropertyValue, type);
				}
			}

			return null;
		}

		/// <summary>
		/// Notify client about containing properties are changed
		/// </summary>
		public event EventHandler ObjectChanged;

		#endregion


		#region IDisposable Members

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Releases unmanaged and - optionally - managed resources</summary>
		protected virtual void Dispose(bool disposing)
		{
			// cleanup
			if (disposing)
			{
				// Order matters. UnRegisterEvents reads BrowsableCollectionContainer, so the
				// container must still be set when it runs, or the collection handler stays
				// attached.
				CleanPropertyContainers();
				if (this.m_PropertieNames != null)
					this.m_PropertieNames.Clear();
				UnRegisterEvents();
				this.BrowsableCollectionContainer = null;

			}
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Registers the events.
		/// </summary>
		private void RegisterEvents()
		{
			IBrowsableCollectionEvents events = this.BrowsableCollectionContainer;
            if (events != null)
				events.CollectionChangedEvent += new BrowsableCollectionChangedEventHandler(collectionEvents_CollectionChangedEvent);
		}

		/// <summary>
		/// Unregisters the events.
		/// </summary>
		private void UnRegisterEvents()
		{
			IBrowsableCollectionEvents events = this.BrowsableCollectionContainer;
            if (events != null)
				events.CollectionChangedEvent -= new BrowsableCollectionChangedEventHandler(collectionEvents_CollectionChangedEvent);
		}

		/// <summary>
		/// Handles the CollectionChangedEvent event of the collectionEvents control
		/// if one of the selected item change clean the property container and create new ones.
		/// This means that the properties will be recalculated.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="BrowsableCollectionChangedEventArgs"/> instance containing the event data.</param>
		void collectionEvents_CollectionChangedEvent(object sender, BrowsableCollectionChangedEventArgs e)
		{
			// Added, Removed and Unspecified only drop the list. The rebuild happens lazily on the
			// next read. PositionChanged keeps it because the same items are still selected.
			if (e.HasHints)
			{
				foreach (BrowsableCollectionEventArgs args in e.Hints)
				{
					switch (args.Reason)
					{
						case BrowsableCollectionEventReason.Added:
							this.CleanPropertyContainers();
							break;
						case BrowsableCollectionEventReason.Removed:
							this.CleanPropertyContainers();
							break;
						case BrowsableCollectionEventReason.Unspecified:
							this.CleanPropertyContainers();
							break;
						case BrowsableCollectionEventReason.PositionChanged:
							// no action: all selected items are still availabe
							break;
						default:
							// Any other reason throws out of the event handler back to whoever
							// raised the collection event.
							throw new ArgumentException("BrowsableCollectionChangedEventArgs.BrowsableCollectionEventArgs.BrowsableCollectionEventReason", "e");

					}
				}
			}
			else
			{
				// clean all
				CleanPropertyContainers();
			}
		}

		/// <summary>
		/// Cleans the property container.
		/// </summary>
		private void CleanPropertyContainers()
		{
			// check that the inner list is created
			if (this.m_PropertyContainers != null)
			{
				// unregister events
				foreach (IPropertyContainer container in this.m_PropertyContainers)
				{
					container.ObjectChanged -= new EventHandler(propertyContainer_ObjectChanged);
				}

				// m_PropertieNames is not reset here. It is reset by the PropertyContainers getter
				// on rebuild, which Properties always calls before PropertieNames.
				this.m_PropertyContainers.Clear();
				// delete the reference
				this.m_PropertyContainers = null;
			}
		}

		/// <summary>
		/// Handles the ObjectChanged event of the propertyContainer control
		/// raise the ObjectChanged event
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		void propertyContainer_ObjectChanged(object sender, EventArgs e)
		{
			// The inner container is forwarded as sender, not this instance.
			if (this.ObjectChanged != null)
				this.ObjectChanged(sender, e);
		}

		#endregion


	}
}
