namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Welrator.Hmi.Utah.Common.Base;

	/// <summary>
	/// Helper class for text categories.
	/// </summary>
	public static class HmiTextCategoryFactory
	{
		/// <summary>
		/// The parameters name
		/// </summary>
		private const string s_ParamsName = "Name";

		/// <summary>
		/// The parameters subtype
		/// </summary>
		private const string s_ParamsSubtype = "Subtype";

		/// <summary>
		/// The parameters is formatted
		/// </summary>
		private const string s_ParamsIsFormatted = "IsFormatted";

		/// <summary>
		/// The parameters is system text
		/// </summary>
		private const string s_ParamsIsSystemText = "IsSystemText";

		/// <summary>
		/// The parameters is multi line
		/// </summary>
		private const string s_ParamsIsMultiLine = "IsMultiLine";

		/// <summary>
		/// Gets the correct core categories names.
		/// </summary>
		public static IEnumerable<string> CorrectCategoryCoreNames
		{
			get
			{
				// Returns a copy of the keys, so callers cannot change the map by casting the
				// result back.
				return s_CorrectCategoryCoreNameToHmiMainName.Keys.ToArray();
			}
		}

		/// <summary>
		/// Gets the corrupt category core names, need for backwards compatibility.
		/// </summary>
		public static IEnumerable<string> CorruptCategoryCoreNames
		{
			get
			{
				// The legacy keys are listed apart from the correct ones, so callers can tell an
				// old name from a current one.
				return s_CorruptCategoryCoreNameToHmiMainName.Keys.ToArray();
			}
		}

		/// <summary>
		/// Gets the category core names.
		/// </summary>
		public static IEnumerable<string> CategoryCoreNames
		{
			get
			{
				// Holds both the correct and the legacy keys, because lookups must also accept
				// names stored under the old spellings.
				return s_CategoryCoreNameToHmiMainName.Keys.ToArray();
			}
		}

		/// <summary>
		/// Creates the specified category in the category relationship of the specified target.
		/// This method had also a special handling of TextCategories with subtypes.
		/// </summary>
		/// <param name="peCoreContext">The pe core context used to create the category.</param>
		/// <param name="categoryParent">The category parent (used to create TextCategoryInfo and create category relationship).</param>
		/// <param name="categoryFullName">Full name of the category.</param>
		/// <returns>ICoreObject object which represents the category.</returns>
		public static ICoreObject Create(ICoreContext peCoreContext, ICoreObject categoryParent, string categoryFullName)
		{
			string categoryName;
			string categorySubtype;
			IObjectTypeInfo categoryObjectTypeInfo;
			// Throws ArgumentException when the HMI name does not map to a known object type, so
			// nothing is created for an unknown category.
			HmiTextCategoryService.GetCategoryNames(categoryFullName, peCoreContext, out categoryObjectTypeInfo, out categoryName, out categorySubtype);
			return Create(peCoreContext, categoryParent, categoryObjectTypeInfo, categoryName, categorySubtype, false);
		}

		/// <summary>
		/// Creates the specified category in the category relationship of the specified target.
		/// This method had also a special handling of TextCategories with subtypes.
		/// </summary>
		/// <param name="peCoreContext">The pe core context used to create the category.</param>
		/// <param name="categoryParent">The category parent (used to create TextCategoryInfo and create category relationship).</param>
		/// <param name="categoryObjectTypeInfo">The category object type information.</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <param name="categorySubtype">The subtype of the textcategory.</param>
		/// <param name="isSystemText">if set to <c>true</c> [is system text], because a category can have native platform category definitions, which makes them not editable in the platform.</param>
		/// <param name="makeUnique">if set to <c>true</c>, a unique new object will be created as a task.</param>
		/// <returns>ICoreObject object which represents the category.</returns>
		/// <exception cref="System.ArgumentNullException">peCoreContext</exception>
		public static ICoreObject Create(ICoreContext peCoreContext, ICoreObject categoryParent, IObjectTypeInfo categoryObjectTypeInfo, string categoryName, string categorySubtype, bool isSystemText, bool makeUnique = true)
		{
			if (peCoreContext == null)
			{
				throw new ArgumentNullException("peCoreContext");
			}

			if (categoryParent == null)
			{
				// A null parent falls back to the environment root, which makes the category
				// project-wide rather than tied to a device.
				categoryParent = peCoreContext.EnvironmentRootObject;
			}

			// An unmapped name yields an empty string here, and the settings are then looked up
			// under that empty name.
			ITextCategoryInfo textCategoryInfo = HmiTextCategoryService.GetTextCategoryInfo(categoryParent, MapCoreTextCategoryNameToHmiTextCategoryName(categoryName, categorySubtype));

			// Initialization dictionary for TextCategory CreateParams.
			Dictionary<Type, Dictionary<string, object>> initializer = new Dictionary<Type, Dictionary<string, object>>();
			initializer.Add(typeof(ICoreAttributes), new Dictionary<string, object>());
			initializer[typeof(ICoreAttributes)].Add(s_ParamsName, categoryName);
			initializer[typeof(ICoreAttributes)].Add(s_ParamsSubtype, categorySubtype);
			initializer.Add(typeof(ICoreTextCategory), new Dictionary<string, object>());
			initializer[typeof(ICoreTextCategory)].Add(s_ParamsIsSystemText, isSystemText);
			// The formatted and multi-line flags are copied from the category settings once, when
			// the object is created, and are not updated afterwards.
			initializer[typeof(ICoreTextCategory)].Add(s_ParamsIsFormatted, textCategoryInfo.IsFormatted);
			initializer[typeof(ICoreTextCategory)].Add(s_ParamsIsMultiLine, textCategoryInfo.IsMultiLine);

			CreateParams createParams = new CreateParams();
			createParams.Initializer = initializer;
			createParams.MakeUnique = makeUnique;

			// A parent without a target is itself the place where the category is created.
			ICoreObject target = categoryParent.GetTarget() ?? categoryParent;
			return peCoreContext.CreateInstance(categoryObjectTypeInfo, target, createParams);
		}

		/// <summary>
		/// Maps the core text category name to HMI text category name.
		/// </summary>
		/// <param name="coreTextCategoryName">Name of the core text category.</param>
		/// <param name="textCategorySubtype">The subtype of the textcategory.</param>
		/// <returns>The text category name <see cref="String" />.</returns>
		internal static string MapCoreTextCategoryNameToHmiTextCategoryName(string coreTextCategoryName, string textCategorySubtype)
		{
			string hmiMainName;
			// Unknown core names map to an empty string, not null, so callers must check for
			// empty.
			if (!s_CategoryCoreNameToHmiMainName.TryGetValue(coreTextCategoryName, out hmiMainName))
			{
				return string.Empty;
			}

			// A missing or empty subtype gives the bare main name, for example "Alarm" becomes
			// "AlarmTC".
			if (string.IsNullOrEmpty(textCategorySubtype))
			{
				return hmiMainName;
			}

			// With a subtype the result is the main name, an underscore and the subtype, for
			// example "Alarm" with "2" becomes "AlarmTC_2". GetCategoryNames splits it again at
			// the last underscore.
			return string.Format(hmiMainName + "_" + textCategorySubtype);
		}

		/// <summary>
		/// Sets the name corresponding to the core category.
		/// </summary>
		/// <returns>Dictionary between core text category name and HMI main category corresponding name.</returns>
		private static Dictionary<string, string> SetCategoryCoreNameToHmiMainName()
		{
			// Starts from a copy, so adding the legacy keys leaves the correct-names map
			// unchanged.
			Dictionary<string, string> categoryCoreNameToHmiMainNames = new Dictionary<string, string>(s_CorrectCategoryCoreNameToHmiMainName);
			foreach (KeyValuePair<string, string> corruptHmiMainName in s_CorruptCategoryCoreNameToHmiMainName)
			{
				// Add throws if a legacy key is also a correct key, so both maps must stay
				// disjoint.
				categoryCoreNameToHmiMainNames.Add(corruptHmiMainName.Key, corruptHmiMainName.Value);
			}

			return categoryCoreNameToHmiMainNames;
		}

		// Dictionary with the core Category Name, and the corresponding HMI Category main name
		private static Dictionary<string, string> s_CorrectCategoryCoreNameToHmiMainName = new Dictionary<string, string>() { 
			{ "OtherTextCategory", "HMICommentTC" },
			{ "HMI comment", "HMICommentTC" },
			{ "Alarm", "AlarmTC" },
			{ "HMI runtime", "HMIRuntimeTC" },
			{ "HMI sytem event", "HMISystemEventTC" },
			{ "HMI screen", "HMIScreenTC" }, 
			{ "AlarmClassDisplayNameCategory", "CommonDataAlarmClassTC" }, 
			{ "TextList", "CommonDataTextListTC" }, 
			{ "HMI IL screen TextCategory", "HmiIlScreenTC" }
		};

		// Dictionary with the corrupt Core Names, and the corresponding HMI names
		private static Dictionary<string, string> s_CorruptCategoryCoreNameToHmiMainName = new Dictionary<string, string>() { { "AlarmText", "AlarmTC" }, { "Alarm Text", "AlarmTC" } };

		// Dictionary with the core Category Name, and the corresponding HMI Category main name
		private static Dictionary<string, string> s_CategoryCoreNameToHmiMainName = SetCategoryCoreNameToHmiMainName();
	}
}
