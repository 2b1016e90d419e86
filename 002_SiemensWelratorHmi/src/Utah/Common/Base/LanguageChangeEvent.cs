/*
 * Handler signature for language changes, receiving a sender and LanguageChangedEventArgs.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public delegate void LanguageChangedEventHandler(object sender, LanguageChangedEventArgs args);
}
