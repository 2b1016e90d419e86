/*
 * Scenario values, Normal or Es2Rt, carried by IPropertyDescriptor.PropertyDescriptorScenario.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum PropertyDescriptorScenario
	{
		Normal,
		Es2Rt
	}
}
