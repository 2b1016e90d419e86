namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Implemented by objects that raise a notification when one of their properties changes.
	/// </summary>
	public interface IObjectPropertyChangedNotification
	{
		/// <summary>
		/// Raised when a property of the HmiObject has been changed.
		/// </summary>
		event ObjectPropertyChangedEventHandler ObjectPropertyChanged;
	}
}
