namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary> A very simple implementation of PD's interface that allows it to manage
	///           the property sheets.
	/// </summary>
	public class PropertySheetInfoBase : IPropertySheetInfo
	{
		private PropertySheetCategoryInfo[] sheetInfo;
		private bool showAnimations;
		private bool showEvents;

		/// <summary>Creates a new instance of this class.</summary>
		/// <param name="sheetInfo">The categories of the property sheets.</param>
		public PropertySheetInfoBase(PropertySheetCategoryInfo[] sheetInfo)
			: this(sheetInfo, false, true)
		{ }

		public PropertySheetInfoBase(PropertySheetCategoryInfo[] sheetInfo, bool showAnimations, bool showEvents)
		{
			this.sheetInfo = sheetInfo;
			this.showAnimations = showAnimations;
			this.showEvents = showEvents;
		}

		/// <summary>
		/// Virtual so derived classes can build or filter the sheet list on demand; the base
		/// returns the array given to the constructor, which may be null.
		/// </summary>
		public virtual PropertySheetCategoryInfo[] GetSheetInfo()
		{
			return this.sheetInfo;
		}

		public virtual bool ShowEvents { get { return showEvents; } }

		public virtual bool ShowAnimations { get { return showAnimations; } }
	}
}
