using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Handles an events telling the application that a Group or Iterator Object has been renamed.
	/// The method provides informations of the old and new HandleText.
	/// <seealso cref="ObjectDeletedEventHandler"/>
	/// </summary>
	public delegate void ObjectRenamedEventHandler(object sender, ObjectRenamedEventArgs e);
}
