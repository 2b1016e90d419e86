namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    using System;

    /// <summary>
    /// Event Args for cChanging
    /// </summary>
	/// <requirements>
	///		<design documentName="Utah.Common.Editors.ExtendedPropertyGrid Control.doc" sectionId="7.4" version="1" status="inwork" />
	///		<functional documentName="Utah.Common.Editors.ExtendedPropertyGrid Control.doc" sectionId="7.4" version="1" status="inwork" />
	///	</requirements>
	public class AttributeChangedEventArgs : EventArgs
	{
		/// <summary>
		/// the attribute
		/// </summary>
		private readonly System.Attribute s_Att;

		/// <summary>
		/// added or removed
		/// </summary>
		private readonly bool s_Added;

		/// <summary>
        /// Contructor 
        /// </summary>
        /// <param name="att"></param>
        /// <param name="added"></param>
		public AttributeChangedEventArgs(System.Attribute att, bool added)
		{
			// Immutable args describing one attribute change; Added and Removed are always
			// opposites.
			this.s_Att = att;
			this.s_Added = added;
		}

		/// <summary>
        /// Gets the attribute
        /// </summary>
		/// <returns></returns>
		public System.Attribute Attribute
		{
			get { return this.s_Att; }
		}

        /// <summary>
        /// Gets whether it is added
        /// </summary>
		public bool Added
		{
			get { return this.s_Added; }
		}

        /// <summary>
        /// Gets whether it is removed
        /// </summary>
		public bool Removed
		{
			// Derived from the same flag, so a change is never both added and removed.
			get { return !this.s_Added; }
		}
	}
}
