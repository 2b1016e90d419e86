namespace Siemens.Automation.Basics.ProgramVerification
{
	/// <summary>
	///   The string table of the program verification's exception messages (SR.resx).
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class SR
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal SR()
		{
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("Siemens.Automation.Basics.ProgramVerification.SR", typeof(SR).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to This operation is not supported..
		/// </summary>
		internal static string EXCEPTION_MESSAGE_NotSupported
		{
			get
			{
				return ResourceManager.GetString("EXCEPTION_MESSAGE_NotSupported");
			}
		}
	}
}
