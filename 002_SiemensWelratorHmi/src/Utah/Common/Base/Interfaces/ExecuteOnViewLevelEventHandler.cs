/*
 * Event handler signature taking a sender and an ExecuteOnViewLevelEventArgs payload.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interfaces
{
	public delegate void ExecuteOnViewLevelEventHandler(object sender, ExecuteOnViewLevelEventArgs args);
}
