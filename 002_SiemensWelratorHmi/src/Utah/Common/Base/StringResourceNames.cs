namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Centrally keep track of object type's StringResourceName's
	/// </summary>
	public class StringResourceNames
	{
		/// <summary>
		/// (Resource name for) The default file name for an object
		/// as displayed in the UI. The corresponding value
		/// is the base name to be used for {e.g.} new WinCC
		/// tags, UDT's, scale colors, {etc}.
		/// </summary>
		/// <remarks>(see GenerateNewCoreObjectName)</remarks>
		public const string DefaultName = "DefaultName";


		/// <summary>
		/// (Resource name for) The plural form of the default name
		/// of an object as displayed in the UI.
		/// </summary>
		public const string DefaultNamePlural = "DefaultNames";

		/// <summary>
		/// prevents instances of this class
		/// </summary>
		private StringResourceNames()
		{ }
	}
}
