/*
 * Single-flag struct for tests; its default leaves DisableBackgroundProcessRegistration false.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.Testability
{
	[Private]
	public struct BackgroundProcessTestConfiguration
	{
		public bool DisableBackgroundProcessRegistration { get; set; }
	}
}
