namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IPropertyContainerMerger merges several IPropertyContainerExtenders.
	/// <seealso cref="IPropertyContainer">IPropertyContainer</seealso>
	/// <seealso cref="IPropertyContainerForwarder">IPropertyContainerForwarder</seealso>
	/// <seealso cref="IPropertyContainerExtender">IPropertyContainerExtender</seealso>
	/// </summary>
	[PublicImplements]
	public interface IPropertyContainerMerger : IPropertyContainerExtender
	{
		/// <summary>
		/// Adds a container under the given key.
		/// </summary>
		/// <param name="keyName">Key of the container.</param>
		/// <param name="propertyContainer">Container to be added.</param>
		void Add(string keyName, IPropertyContainerExtender propertyContainer);

		/// <summary>
		/// Removes the container with the given key.
		/// </summary>
		/// <param name="keyName">Key of the container.</param>
		void Remove(string keyName);

		/// <summary>
		/// Gets if a container with the given key is used.
		/// </summary>
		/// <param name="keyName">Key of the container.</param>
		/// <returns>true, if the key is used.</returns>
		bool IsUsed(string keyName);
	}
}
