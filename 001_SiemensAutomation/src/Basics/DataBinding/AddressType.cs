namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// IP Address types.
	/// </summary>
	[Flags]
	[PublicUse]
	public enum AddressType
	{
		/// <summary>
		/// Default address.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// IP address is IPv4.
		/// </summary>
		IPv4 = 0x0001,

		/// <summary>
		/// IP address is IPv6.
		/// </summary>
		IPv6 = 0x0002,

		/// <summary>
		/// IP address is contained in a DNS.
		/// </summary>
		DNS  = 0x0004,
	}
}
