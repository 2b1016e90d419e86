namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an event that a object state has changed.
	/// </summary>
	public delegate void ObjectStateChangedEventHandler(object sender, ObjectStateChangedEventArgs e);
}
