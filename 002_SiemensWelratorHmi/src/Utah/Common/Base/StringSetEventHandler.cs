namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an event that a StringSetPropertyBase has been changed.
	/// </summary>
	public delegate void StringSetEventHandler(object sender, StringSetEventArgs e);
}
