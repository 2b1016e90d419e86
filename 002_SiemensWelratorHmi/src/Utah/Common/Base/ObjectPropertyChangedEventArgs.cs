using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Event data naming the property of an object that has changed.
	/// </summary>
	public class ObjectPropertyChangedEventArgs : EventArgs
	{
		string propertyName; // The name of the property that has changed.

		public ObjectPropertyChangedEventArgs(string propertyName)
		{
			this.propertyName = propertyName;
		}

		public string PropertyName { get { return this.propertyName; } }
	}
}
