using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary> Each PropertySheetCategoryInfo instance represents a tabpage of the
	///           a property sheet. This is simply a holder of all of the information
	///           about the category taht is to be created.
	///           
	///           The instance of the PD that references this type should create an
	///           array of this type with all of the named types for sheets and names.
	/// </summary>
	public class PropertySheetCategoryInfo
	{
		private string sheetCategory; // in/out
		private string sheetAssembly;
		private string sheetType;
		private string nameAssembly;
		private string nameType;
		private bool bShowAlways;
		private PropertySheetCategoryInfo[] subsheets; // in/out

		/// <summary> Creates a new instance of this class.
		/// </summary>
		/// <param name="category"> Sheet category.</param>
		/// <param name="className"> Sheet class name.</param> 
		/// <param name="assemblyName"> Sheet assembly.</param>
		/// <param name="subsheets"> Sheet subsheets.</param>
		public PropertySheetCategoryInfo(string category, string className, string assemblyName,
										PropertySheetCategoryInfo[] subsheets)
			: this(category, className, assemblyName, false, subsheets)
		{
		}

		/// <summary> Creates a new instance of this class.
		/// </summary>
		/// <param name="category"> Sheet category.</param>
		/// <param name="className"> Sheet class name.</param> 
		/// <param name="assemblyName"> Sheet assembly.</param>
		/// <param name="showAlways"> Show the sheet always.</param>
		/// <param name="subsheets"> Sheet subsheets.</param>
		public PropertySheetCategoryInfo(string category, string className, string assemblyName,
										bool showAlways, PropertySheetCategoryInfo[] subsheets)
			: this(category, className, assemblyName, null, null, showAlways, subsheets)
		{
		}

		/// <summary> Creates a new instance of this class.
		/// </summary>
		/// <param name="category"> Sheet category.</param>
		/// <param name="sheetType"> Sheet type.</param> 
		/// <param name="sheetAssembly"> Sheet assembly.</param>
		/// <param name="nameType"> Sheet's name type.</param>
		/// <param name="nameAssembly"> Sheet's name assembly.</param>
		/// <param name="showAlways"> Show the sheet always.</param>
		/// <param name="subsheets"> Sheet subsheets.</param>
		public PropertySheetCategoryInfo(string category,
										string sheetType, string sheetAssembly,
										string nameType, string nameAssembly,
										bool showAlways, PropertySheetCategoryInfo[] subsheets)
		{
			// Nothing is validated or copied; the subsheets array is kept by reference, so later
			// changes to it show through GetSubsheets.
			this.sheetCategory = category;

			this.sheetAssembly = sheetAssembly;
			this.sheetType = sheetType;
			this.nameAssembly = nameAssembly;
			this.nameType = nameType;

			this.bShowAlways = showAlways;

			this.subsheets = subsheets;
		}

		/// <summary>
		/// This property always returns null; callers must load the sheet from SheetType and
		/// SheetAssembly.
		/// </summary>
		public Control SheetInstance
		{
			get
			{
				// THIS IS A PROTOTYPE HOOK ONLY!!
				// It will likely break is a real instance of a sheet is ever passed to this.
				return null;
			}
		}

		public string Category { get { return this.sheetCategory; } }

		public string SheetAssembly { get { return this.sheetAssembly; } }

		public string SheetType { get { return this.sheetType; } }

		public string NameAssembly { get { return this.nameAssembly; } }

		public string NameType { get { return this.nameType; } }

		public bool ShowAlways { get { return bShowAlways; } }

		/// <summary>
		/// Returns the stored array itself, which may be null when no subsheets were given.
		/// </summary>
		public PropertySheetCategoryInfo[] GetSubsheets()
		{
			return subsheets;
		}
	}
}
