using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an events telling the application that a Group or Iterator Object has been UnDeleted.
	/// The method provides informations of the HandleText that is restored.
	/// </summary>
	/// <seealso cref="ObjectRenamedEventHandler"/>
	public delegate void ObjectUnDeletedEventHandler(object sender, ObjectUnDeletedEventArgs e);
}
