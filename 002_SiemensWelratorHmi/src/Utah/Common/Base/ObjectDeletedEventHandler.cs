using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an events telling the application that a Group or Iterator Object has been deleted.
	/// The method provides informations of the HandleText that is deleted.
	/// </summary>
	/// <seealso cref="ObjectRenamedEventHandler"/>
	public delegate void ObjectDeletedEventHandler(object sender, ObjectDeletedEventArgs e);
}
