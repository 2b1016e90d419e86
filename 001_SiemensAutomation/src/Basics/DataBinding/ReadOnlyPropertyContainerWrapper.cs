using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// <see cref="IPropertyContainer"/> Wrapper for IPropertyContainers that provides ReadOnly Objects iff the Wrapped <see cref="IPropertyContainer"/> supports <see cref="IPropertyAdapter"/>s.
	/// </summary>
	[PublicImplements]
	public class ReadOnlyPropertyContainerWrapper : IPropertyContainer, IServiceProvider
	{
		private IPropertyContainer m_WrappedPropertyConatiner;

		/// <summary>
		/// the wrapped container
		/// </summary>
		public IPropertyContainer WrappedPropertyConatiner
		{
			get { return m_WrappedPropertyConatiner; }
			private set { m_WrappedPropertyConatiner = value; }
		}


		/// <summary>
		/// create Wrapper
		/// </summary>
		/// <param name="wrappedContainer">the wrapped container</param>
		public ReadOnlyPropertyContainerWrapper(IPropertyContainer wrappedContainer)
		{
			// No null check is made here, so a null container only fails later on first use of a
			// member.
			this.WrappedPropertyConatiner = wrappedContainer;
		}


		/// <summary>
		/// The support class for the indexer of <see cref="IPropertyContainer"/>
		/// </summary>
		/// <remarks>
		/// This method returns the property with the given name in this container.
		/// </remarks>
		/// <exception cref="ArgumentException">this property could not be found</exception>
		public IPropertyAdapter this[string name]
		{
			get
			{
				var wrap = WrappedPropertyConatiner[name];
				// A null result is passed on as null, because the adapter wrapper's constructor
				// throws on null.
				if (wrap != null)
					wrap = new ReadOnlyPropertyAdapterWrapper(wrap);

				return wrap;
			}
		}


		/// <summary>
		/// forward event
		/// </summary>
		public event EventHandler ObjectChanged
		{
			add { WrappedPropertyConatiner.ObjectChanged += value; }
			remove { WrappedPropertyConatiner.ObjectChanged -= value; }
		}


		/// <summary>
		/// provide access to the properties list
		/// </summary>
		public IList<string> Properties { get { return WrappedPropertyConatiner.Properties; } }


		/// <exception cref="NotSupportedException">this service type is not supported by the wrapped object</exception>
		object IServiceProvider.GetService(Type serviceType)
		{
			// Asking for IPropertyContainer returns this wrapper rather than the wrapped
			// container, so lookups through the service keep the read-only adapters.
			if (typeof(IPropertyContainer) == serviceType)
				return this;

			// Any other service type goes to the wrapped container only if it is itself a service
			// provider, otherwise null is returned.
			var val = m_WrappedPropertyConatiner as IServiceProvider;
			return val == null ? null : val.GetService(serviceType);
		}
	}
}
