/*
 * Handler signature for object property changes, with a sender and ObjectPropertyChangedEventArgs.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public delegate void ObjectPropertyChangedEventHandler(object sender, ObjectPropertyChangedEventArgs e);
}
