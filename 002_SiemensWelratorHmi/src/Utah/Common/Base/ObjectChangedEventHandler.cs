using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an events telling the application that an Group or Iterator Object has changed (add, remove, modify) or became invalid.
	/// The method provides informations about the HandleText that has changed or whether the object became invalid.
	/// </summary>
	/// <seealso cref="ItemAddedEventHandler"/>
	/// <seealso cref="ItemChangedEventHandler"/>
	/// <seealso cref="ItemInvalidEventHandler"/>
	/// <seealso cref="ItemRemovedEventHandler"/>
	/// <seealso cref="ValidateCallback"/>
	public delegate void ObjectChangedEventHandler(object sender, ObjectChangedEventArgs e);
}
