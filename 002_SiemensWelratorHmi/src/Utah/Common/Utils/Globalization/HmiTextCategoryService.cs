namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation.ObjectFrame.NameService;
	using Siemens.Welrator.Hmi.Utah.Common.Base;
	using Siemens.Welrator.Hmi.Utah.Common.Services;
	using Siemens.Welrator.Hmi.Utah.Device;
	using Siemens.Welrator.Hmi.Utah.Device.Dlc.Common;
	using Siemens.Welrator.Hmi.Global.Globalization;

	/// <summary>
	/// Helper class for text categories.
	/// </summary>
	public static class HmiTextCategoryService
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
		/// The TRefParent relation name
		/// </summary>
		private const string s_TrefParentRelationName = "TRefParent";

		/// <summary>
		/// The text category cache
		/// </summary>
		private const string s_TextCategoryCache = "TextCategoryCache";

		#region Methods

		/// <summary>
		/// Gets the category name from HMI text.
		/// This method return the CoreTextCategory name. If the subtype exists, the name of Core TextCategory will be returned
		/// with the subtype.
		/// </summary>
		/// <param name="coreTextCategory">Core text category.</param>
		/// <returns>Name of category</returns>
		public static string GetCategoryNameFromCoreTextCategory(ICoreObject coreTextCategory)
		{
			if (coreTextCategory == null)
			{
				throw new ArgumentNullException("coreTextCategory");
			}

			IObjectTypeInfo objectType = coreTextCategory.GetObjectType();
			string categoryCoreName = string.Empty;
			string subtype = string.Empty;

			if (objectType != null)
			{
				// If the object has no type or no core attributes, an empty name is mapped, and
				// the caller gets an empty string.
				ICoreAttributes coreAttributes = coreTextCategory.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
				if (coreAttributes != null)
				{
					categoryCoreName = coreAttributes.Name;
					// Strips a parenthesised suffix such as "Alarm(x)" down to "Alarm" before the
					// lookup. An empty stored name makes this throw.
					categoryCoreName = NormalizeCoreTextCategoryName(categoryCoreName);

					subtype = coreAttributes.Subtype;
				}
			}

			return HmiTextCategoryFactory.MapCoreTextCategoryNameToHmiTextCategoryName(categoryCoreName, subtype);
		}

		/// <summary>
		/// Finds the category text category object.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="peCoreContext">The pe core context.</param>
		/// <param name="parent">The category parent, must not be a category.</param>
		/// <returns>
		/// ICoreObject with text category info
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// </exception>
		public static ICoreObject GetCategory(string category, ICoreContext peCoreContext, ICoreObject parent)
		{
			return GetCategory(category, peCoreContext, HmiTextHelper.GetNameService(peCoreContext), parent);
		}

		/// <summary>
		/// Finds the category text category object.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="peCoreContext">The pe core context.</param>
		/// <param name="peNameService">The pe NameService.</param>
		/// <param name="parent">The category parent.</param>
		/// <returns>
		/// ICoreObject with text category info
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// </exception>
		public static ICoreObject GetCategory(string category, ICoreContext peCoreContext, INameService peNameService, ICoreObject parent)
		{
			return GetCategory(category, peCoreContext, peNameService, parent, true);
		}

		/// <summary>
		/// Finds the category text category object.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="peCoreContext">The core context.</param>
		/// <param name="peNameService">The core name service.</param>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		public static ICoreObject GetCategoryWithoutForcedCreate(string category, ICoreContext peCoreContext, INameService peNameService, ICoreObject parent)
		{
			return GetCategory(category, peCoreContext, peNameService, parent, false);
		}

		/// <summary>
		/// Finds the category text category object.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="peCoreContext">The pe core context.</param>
		/// <param name="peNameService">The pe name service.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="forceCreate">if set to <c>true</c> [force create].</param>
		/// <returns></returns>
		public static ICoreObject GetCategory(string category, ICoreContext peCoreContext, INameService peNameService, ICoreObject parent, bool forceCreate)
		{
			if (string.IsNullOrEmpty(category))
			{
				throw new ArgumentNullException("category");
			}

			if (peCoreContext == null)
			{
				throw new ArgumentNullException("peCoreContext");
			}

			if (peNameService == null)
			{
				throw new ArgumentNullException("peNameService");
			}

			string categoryName;
			string categorySubtype;
			IObjectTypeInfo info = null;
			GetCategoryNames(category, peCoreContext, out info, out categoryName, out categorySubtype);

			return GetCategory(peCoreContext, info, categoryName, categorySubtype, parent, forceCreate);
		}

		/// <summary>
		/// Gets the name of the category.
		/// This method return the CoreTextCategory name. If the subtype exists, the name of Core TextCategory will be returned
		/// with the subtype.
		/// </summary>
		/// <param name="coreText">The core text.</param>
		/// <returns>the name <see cref="String" />.</returns>
		/// <exception cref="System.ArgumentNullException">The coreText parameter is null.</exception>
		/// <exception cref="System.ArgumentException">The category of coreText is null.</exception>
		public static string GetCategoryNameFromCoreText(ICoreText coreText)
		{
			if (coreText == null)
			{
				throw new ArgumentNullException("coreText");
			}
			
			// A deleted text yields an empty name instead of reading the category of a removed
			// object.
			if (((ICoreObject)coreText).IsDeleted)
			{
				return string.Empty;
			}

			if (coreText.Category == null)
			{
				throw new ArgumentException(" The category of the CoreText(HmiText) is null!");
			}

			return GetCategoryNameFromCoreTextCategory(coreText.Category);
		}

		/// <summary>
		/// Gets the category name from hmi.
		/// </summary>
		/// <param name="hmiObject">The hmi object.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns><see cref="String" />.</returns>
		/// <exception cref="System.ArgumentNullException">the hmiObject is null, or the  propertyName is null.</exception>
		public static string GetCategoryNameFromHmiObject(IHmiObject hmiObject, string propertyName)
		{
			if (hmiObject == null)
			{
				throw new ArgumentNullException("hmiObject");
			}

			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}

			int lastDotIndex = propertyName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
			// Keeps only the part after the last dot, for example "Item.Text" becomes "Text". A
			// leading dot at index 0 is left as it is.
			if (lastDotIndex > 0)
			{
				propertyName = propertyName.Substring(lastDotIndex + 1, propertyName.Length - 1 - lastDotIndex);
			}

			string categoryName;

			bool bisDynamicTextCategory = false;
			ISupportsDynamicTextCategory hmiObjectForDynamicCategory = hmiObject.BaseHmiObject as ISupportsDynamicTextCategory;

			if (hmiObjectForDynamicCategory != null)
			{
				// A dynamic category can differ per instance, so it bypasses both the cached
				// attribute and the shared name cache.
				bisDynamicTextCategory = hmiObjectForDynamicCategory.IsDynamicTextCategory(propertyName);
			}

			if (hmiObject.Proxy != null)
			{
				if (!bisDynamicTextCategory)
				{
					ICharacterRestrictions hmiProxy = hmiObject.Proxy as ICharacterRestrictions;
					if (hmiProxy != null)
					{
						// The proxy's cached attribute is checked first and returned without
						// touching the static name cache.
						TextCategoryAttribute textCategoryAttribute = hmiProxy.GetCachedAttribute<TextCategoryAttribute>(propertyName);

						if (textCategoryAttribute != null)
						{
							return textCategoryAttribute.CategoryName;
						}
					}
				}
			}

			// The cache key combines the runtime type and the property, for example "MyType_Text",
			// so every instance of one type shares an entry.
			string key = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", hmiObject.GetType(), propertyName);
			// Only the type-level lookup uses the cache. A dynamic category always goes on to read
			// the property again.
			if (!bisDynamicTextCategory && s_CategoryNamesCache.TryGetValue(key, out categoryName))
			{
				return categoryName;
			}

			categoryName = null;

			IPropertyAccessRaw propertyAccessRaw = hmiObject as IPropertyAccessRaw;
			if (propertyAccessRaw != null)
			{
				PropertyResults propertyResults;
				propertyAccessRaw.GetProperty(propertyName, out propertyResults, false);
				// A property that does not exist on the object is resolved from the attribute on
				// the storage-defaults proxy type.
				if (propertyResults == PropertyResults.PropertyNotExist)
				{
					// If a name was found here, the fallback chain below is skipped.
					categoryName = GetCategoryNameFromAnyDevice(hmiObject, propertyName, categoryName);
				}
			}

			IPropertyAccess hmiAccess = hmiObject.Proxy as IPropertyAccess;
			// The fallbacks run in a fixed order: the proxy descriptor, then the base object
			// descriptor, then the storage-defaults type.
			if (categoryName == null)
			{
				if (hmiAccess != null)
				{
					categoryName = GetCategoryNameFromPropertyAccess(hmiAccess, propertyName);
				}

				if (categoryName == null)
				{
					hmiAccess = hmiObject.BaseHmiObject as IPropertyAccess;
					if (hmiAccess != null)
					{
						categoryName = GetCategoryNameFromPropertyAccess(hmiAccess, propertyName);
					}
				}

				if (categoryName == null)
				{
					categoryName = GetCategoryNameFromAnyDevice(hmiObject, propertyName, categoryName);
				}
			}

			if (!bisDynamicTextCategory)
			{
				// A null result is cached too, so later calls for the same type and property
				// return null without reflection. Add throws if the key is already there. The
				// dictionary is static and shared, with no locking.
				s_CategoryNamesCache.Add(key, categoryName);
			}
			
			return categoryName;
		}

		/// <summary>
		/// Return the Text category info object of the HMI device
		/// </summary>
		/// <param name="device">The device (HMI) <see cref="IHmiObject" />.</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <returns>The text category info <see cref="ITextCategoryInfo" />.</returns>
		public static ITextCategoryInfo GetTextCategoryInfo(IHmiObject device, string categoryName)
		{
			return GetTextCategoryInfo(device != null ? device.CoreObject : null, device, categoryName);
		}

		/// <summary>
		/// Return the Text category info object of the HMI device
		/// </summary>
		/// <param name="device">The device (HMI).</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <returns>The text category info <see cref="ITextCategoryInfo" />.</returns>
		public static ITextCategoryInfo GetTextCategoryInfo(ICoreObject device, string categoryName)
		{
			// Falls back to the base HMI object, so a plain core device can still use the per-type
			// cache.
			IHmiObject hmiDevice = HmiObjectConstants.GetHmiObjectFromCoreObject(device) ??
				HmiObjectConstants.GetHmiBaseObject<IHmiObject>(device);
			return GetTextCategoryInfo(device, hmiDevice, categoryName);
		}

		/// <summary>
		/// Finds the category form target.
		/// </summary>
		/// <param name="coreContext">The core context.</param>
		/// <param name="target">The target.</param>
		/// <param name="category">The category.</param>
		/// <param name="categorySubtype">The category subtype.</param>
		/// <returns>The <see cref="ICoreObject" />.</returns>
		public static ICoreObject GetCategoryFromTarget(ICoreContext coreContext, ICoreObject target, string category, string categorySubtype)
		{
			// Subtype must not be null. The stored subtype is compared exactly, so an empty
			// subtype is passed as empty, not null.
			if (category == null || categorySubtype == null)
			{
				return null;
			}

			RelationId relationId = CoreTarget.TextCategories;

			if (target == null)
			{
				if (coreContext == null)
				{
					return null;
				}

				// Without a target the project root is searched, and that needs a different
				// relation than a device target.
				target = coreContext.EnvironmentRootObject;
				relationId = CoreDataContainer.Categories;
			}

			return GetCategoryFromTarget(target, relationId, category, categorySubtype);
		}

		/// <summary>
		/// Determines whether the specified full category HMI name is a runtime text category.
		/// </summary>
		/// <param name="fullCategoryHmiName">Full name of the category HMI.</param>
		/// <returns><c>true</c> if the category is a runtime text category; otherwise <c>false</c>.</returns>
		public static bool IsRuntimeTextCategoryHmiName(string fullCategoryHmiName)
		{
			IObjectTypeInfo info;
			string categoryName;
			string categorySubtype;
			// A null context only splits and maps the name. No type is resolved, and unknown names
			// do not throw.
			GetCategoryNames(fullCategoryHmiName, null, out info, out categoryName, out categorySubtype);

			return RuntimeTextCheckHelper.IsRuntimeTextCategory(categoryName, categorySubtype);
		}

		/// <summary>
		/// Gets the environment root object.
		/// </summary>
		/// <param name="coreObject">The core object.</param>
		/// <returns>the environment root object <see cref="ICoreObject" />.</returns>
		/// <exception cref="System.ArgumentNullException">The passed coreObject is null.</exception>
		public static ICoreObject GetEnvironmentRootObject(ICoreObject coreObject)
		{
			if (coreObject == null)
			{
				throw new ArgumentNullException("coreObject");
			}

			if (coreObject.IsTRef)
			{
				// A TRef object is replaced by its TRefParent, so the root comes from the parent's
				// context.
				coreObject = coreObject.GetLinkedObject(s_TrefParentRelationName, GetLinkedObjectsFlags.DoNotRaiseSecurityException);
			}

			return coreObject.Context.EnvironmentRootObject;
		}

		/// <summary>
		/// Gets the name of the category. 
		/// And if the subtype exists, the name of CoreTextCategory will be returned
		/// with the subtype. 
		/// </summary>
		/// <param name="coreTextCategoryName">Name of the core text category.</param>
		/// <returns>the category name <see cref="String" />.</returns>
		/// <exception cref="System.ArgumentNullException">The category name is null or empty.</exception>
		public static string NormalizeCoreTextCategoryName(string coreTextCategoryName)
		{
			if (string.IsNullOrEmpty(coreTextCategoryName))
			{
				throw new ArgumentNullException("coreTextCategoryName");
			}

			int positionOfTheSubtype = coreTextCategoryName.IndexOf('(');

			// A parenthesis at index 0 is not treated as a subtype, so the name is returned whole.
			if (positionOfTheSubtype > 0)
			{
				return coreTextCategoryName.Substring(0, positionOfTheSubtype);
			}

			return coreTextCategoryName;
		}
		
		/// <summary>
		/// Normalize category name which contains undelrline.
		/// </summary>
		/// <param name="categoryName">Name of the category.</param>
		/// <param name="normalizedCategoryName">Normalized category's name.</param>
		/// <returns>
		/// the category name <see cref="String" />.
		/// </returns>
		public static bool NormalizeCoreTextCategoryNameForUnderLineVersion(string categoryName, out string normalizedCategoryName)
		{
			normalizedCategoryName = categoryName;

			bool bCoreNormalizedCategoryName = false;

			// Revert back to the non-normalized name, if not, the category is "categoryname_Normalized_1"
			int posOfLastUnderline = categoryName.LastIndexOf('_');
			int versionNumber;
			// Only a purely numeric tail counts as a version. For example, "Name_1" becomes
			// "Name", but "Name_x" is left as it is. Int32.TryParse also accepts a sign, so
			// "Name_-1" becomes "Name".
			if (posOfLastUnderline >= 0 && Int32.TryParse(categoryName.Substring(posOfLastUnderline + 1, categoryName.Length - (posOfLastUnderline + 1)), out versionNumber))
			{
				bCoreNormalizedCategoryName = true;
				normalizedCategoryName = categoryName.Substring(0, posOfLastUnderline);
			}

			return bCoreNormalizedCategoryName;
		}

		/// <summary>
		/// Gets the category names.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="peCoreContext">The pe core context.</param>
		/// <param name="info">The type info.</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <param name="categorySubtype">The subtype of the textcategory.</param>
		public static void GetCategoryNames(string category, ICoreContext peCoreContext, out IObjectTypeInfo info, out string categoryName, out string categorySubtype)
		{
			categoryName = string.Empty;
			categorySubtype = string.Empty;
			info = null;

			// Splits at the last underscore, for example "AlarmTC_2" becomes name "AlarmTC" and
			// subtype "2". A null category throws here.
			int splitPos = category.LastIndexOf('_');
			if (splitPos < 0)
			{
				categoryName = category;
			}
			else
			{
				categoryName = category.Substring(0, splitPos);
				categorySubtype = category.Substring(splitPos + 1);
			}

			// Maps only these HMI names back to core names. Any other name, including text-list
			// and alarm-class names, keeps its split name and then throws when a context is given.
			switch (categoryName)
			{
				case "HMICommentTC":
					categoryName = "HMI comment";
					if (peCoreContext != null)
					{
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_comment");
					}

					break;

				case "AlarmTC":
					categoryName = "Alarm";
					if (peCoreContext != null)
					{
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.AlarmServices.ObjectFrame.Private.AlarmTextCategory");
					}

					break;

				case "HMIRuntimeTC":
					categoryName = "HMI runtime";
					if (peCoreContext != null)
					{
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_runtime");
					}

					break;

				case "HMISystemEventTC":
					categoryName = "HMI sytem event";
					if (peCoreContext != null)
					{
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_system_event");
					}

					break;

				case "HMIScreenTC":
					categoryName = "HMI screen";
					if (peCoreContext != null)
					{
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen");
					}

					break;

				case "HmiIlScreenTC":
					categoryName = "HMI IL screen TextCategory";
					if (peCoreContext != null)
					{
						// The IL screen category uses the same object type as the screen category.
						// Only its core name differs.
						info = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen");
					}

					break;
			}

			// The check runs only when a context was given. Without a context, an unknown name
			// returns with info left null.
			if (peCoreContext != null && info == null)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Category {0} not found.", category));
			}
		}

		/// <summary>
		/// Finds the category text category object.
		/// </summary>
		/// <param name="peCoreContext">The pe core context.</param>
		/// <param name="info">The text category type information.</param>
		/// <param name="category">The category.</param>
		/// <param name="categorySubtype">The category subtype.</param>
		/// <param name="parent">The category parent.</param>
		/// <param name="forceCreate">if set to <c>true</c>, the text category object will be created</param>
		/// <returns>CoreTextCategory object.</returns>
		private static ICoreObject GetCategory(ICoreContext peCoreContext, IObjectTypeInfo info, string category, string categorySubtype, ICoreObject parent, bool forceCreate)
		{
			// Searching under the parent's target keeps device categories apart from project ones.
			// With no parent, the root is searched.
			ICoreObject target = parent != null ? parent.GetTarget() : null;
			ICoreObject categoryObject = GetCategoryFromTarget(peCoreContext, target, category, categorySubtype);

			if (categoryObject == null && forceCreate)
			{
				// Creation uses the device resolved from the target, not the target itself, so the
				// new category is placed under the device.
				ICoreObject categoryParent = GetCategoryParent(peCoreContext, target);
				categoryObject = HmiTextCategoryFactory.Create(peCoreContext, categoryParent, info, category, categorySubtype, false);
			}

			return categoryObject;
		}

		/// <summary>
		/// A cache used to store for an type-propName its category, to avoid reflection, methods
		/// which use reflection can store their category in this cache.
		/// </summary>
		private static readonly IDictionary<string, string> s_CategoryNamesCache = new Dictionary<string, string>();

		/// <summary>
		/// Gets the name of the category from any device.
		/// </summary>
		/// <param name="hmiObject">The hmi object.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <returns>Gets the name of the category from the device</returns>
		private static string GetCategoryNameFromAnyDevice(IHmiObject hmiObject, string propertyName, string categoryName)
		{
			// Only the first TextCategoryAttribute on the property is used. When nothing is found,
			// the incoming value comes back unchanged.
			var proxyType = hmiObject.StorageDefaultsProxyType;
			if (proxyType != null)
			{
				PropertyInfo pi = proxyType.GetProperty(propertyName);

				if (pi != null)
				{
					object[] attributes = pi.GetCustomAttributes(typeof(TextCategoryAttribute), true);
					if (attributes.Length > 0)
					{
						TextCategoryAttribute textCategoryAttribute = attributes.GetValue(0) as TextCategoryAttribute;
						if (textCategoryAttribute != null)
						{
							categoryName = textCategoryAttribute.CategoryName;
						}
					}
				}
			}

			return categoryName;
		}

		/// <summary>
		/// Gets the name of the category from Property Access data.
		/// </summary>
		/// <param name="propertyAccess">The property access.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>
		/// Name of the category category in data.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">propertyAccess is null or propertyName is null.</exception>
		private static string GetCategoryNameFromPropertyAccess(IPropertyAccess propertyAccess, string propertyName)
		{
			if (propertyAccess == null)
			{
				throw new ArgumentNullException("propertyAccess");
			}

			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}

			string category = null;

			PropertyDescriptor descriptor = propertyAccess.GetPropertyDescriptor(propertyName);

			if (descriptor != null)
			{
				Attribute attribute = descriptor.Attributes[typeof(TextCategoryAttribute)];
				if (attribute != null)
				{
					TextCategoryAttribute textCategoryAttribute = attribute as TextCategoryAttribute;
					if (textCategoryAttribute != null)
					{
						category = textCategoryAttribute.CategoryName;
					}
				}
			}

			return category;
		}

		/// <summary>
		/// Finds category text category from the "TextCategories" relationship of the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="categoryRelation">The category relation.</param>
		/// <param name="category">Category.</param>
		/// <param name="categorySubtype">The subtype of the textcategory.</param>
		/// <returns>CoreTextCategory object.</returns>
		private static ICoreObject GetCategoryFromTarget(ICoreObject target, RelationId categoryRelation, string category, string categorySubtype)
		{
			using (ICoreObjectCollection referenceCollection = target.GetLinkedObjects(categoryRelation, GetLinkedObjectsFlags.DoNotRaiseSecurityException))
			{
				foreach (ICoreObject item in referenceCollection)
				{
					ICoreAttributes itemAttributes = item.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
					// Name and subtype are compared ordinally and exactly. The first match wins,
					// so a duplicate category would be hidden.
					if (itemAttributes != null && itemAttributes.Name == category && itemAttributes.Subtype == categorySubtype)
					{
						return item;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Return the Text category info object of the HMI device
		/// </summary>
		/// <param name="device">The device (DLC).</param>
		/// <param name="hmiDevice">The HMI device.</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <returns>
		/// The text category info <see cref="ITextCategoryInfo"/>.
		/// </returns>
		private static ITextCategoryInfo GetTextCategoryInfo(ICoreObject device, IHmiObject hmiDevice, string categoryName)
		{
			ITextCategoryInfo textCategoryInfo;
			IDictionary<string, ITextCategoryInfo> categoryNameToCategory = null;

			if (hmiDevice != null)
			{
				bool categoryCacheIsEmpty = false;
				categoryNameToCategory = GetCategoryNameToCategoryCache(hmiDevice, out categoryCacheIsEmpty);

				// A newly created, empty per-type dictionary skips the lookup and is filled below.
				if (!categoryCacheIsEmpty && categoryNameToCategory.TryGetValue(categoryName, out textCategoryInfo))
				{
					return textCategoryInfo;
				}
			}

			// Without an HMI device the settings are read every time and never cached.
			textCategoryInfo = GetTextCategoryData(device, categoryName);

			if (categoryNameToCategory != null)
			{
				// Add throws if the name is already cached. This can only happen when a newly
				// created dictionary is filled twice for the same name.
				categoryNameToCategory.Add(categoryName, textCategoryInfo);
			}

			return textCategoryInfo;
		}

		/// <summary>
		/// Gets the name of the category to category cache.
		/// </summary>
		/// <param name="hmiParent">The hmi device.</param>
		/// <param name="cacheIsEmpty">if set to <c>true</c> [cache is empty].</param>
		/// <returns>The category name to category <see cref="Dictionary{String, ITextCategoryInfo}"/>.</returns>
		private static IDictionary<string, ITextCategoryInfo> GetCategoryNameToCategoryCache(IHmiObject hmiParent, out bool cacheIsEmpty)
		{
			// The cache is keyed by the resolved proxy type name. If none resolves, the runtime
			// type name is used, so devices of one type share their settings.
			string resolvedProxyTypeName = DlcCommon.GetResolvedDeviceProxyType(hmiParent.CoreObject, false);

			if (string.IsNullOrEmpty(resolvedProxyTypeName))
			{
				resolvedProxyTypeName = hmiParent.GetType().FullName;
			}

			IDictionary<string, ITextCategoryInfo> categoryNameToCategory = null;

			IDictionary<string, IDictionary<string, ITextCategoryInfo>> categoryCache = GetOrCreateCategoryCache(hmiParent.Context.HmiCacheService);

			if (categoryCache.TryGetValue(resolvedProxyTypeName, out categoryNameToCategory))
			{
				cacheIsEmpty = false;
				return categoryNameToCategory;
			}

			categoryNameToCategory = new Dictionary<string, ITextCategoryInfo>();
			cacheIsEmpty = true;
			categoryCache.Add(resolvedProxyTypeName, categoryNameToCategory);

			return categoryNameToCategory;
		}

		/// <summary>
		/// Get or create the text category cache.
		/// </summary>
		/// <param name="cacheService">The cache service.</param>
		/// <returns>Return the text category cache.</returns>
		private static IDictionary<string, IDictionary<string, ITextCategoryInfo>> GetOrCreateCategoryCache(IHmiCacheService cacheService)
		{
			object cachedObject = null;
			if (cacheService.TryGetCachedObject(s_TextCategoryCache, out cachedObject))
			{
				// Assumes nothing else stores a different type under this key; otherwise the cast
				// throws.
				return (IDictionary<string, IDictionary<string, ITextCategoryInfo>>)cachedObject;
			}

			IDictionary<string, IDictionary<string, ITextCategoryInfo>> textCategoryCache =
				new Dictionary<string, IDictionary<string, ITextCategoryInfo>>();

			cacheService.Add(s_TextCategoryCache, textCategoryCache);

			return textCategoryCache;
		}

		/// <summary>
		/// Gets the text category data.
		/// </summary>
		/// <param name="device">The device (DLC).</param>
		/// <param name="categoryName">Name of the category.</param>
		/// <returns>Return the text category data.</returns>
		private static TextCategoryData GetTextCategoryData(ICoreObject device, string categoryName)
		{
			TextCategoryData textCategoryInfo;
			TextCategoryManualClassReader manualClassReader = new TextCategoryManualClassReader(device, categoryName);

			// A category with no definition gets target type None and default settings, instead of
			// a null result.
			if (manualClassReader.DoesNotExist)
			{
				textCategoryInfo = new TextCategoryData();
				textCategoryInfo.TextCategoryTargetType = TextCategoryTargetType.None;
			}
			else
			{
				textCategoryInfo = new TextCategoryData();
				manualClassReader.Fill(textCategoryInfo);
			}

			return textCategoryInfo;
		}

		/// <summary>
		/// Gets the category parent.
		/// </summary>
		/// <param name="coreContext">The core context.</param>
		/// <param name="target">The target.</param>
		/// <returns>
		/// the category parent <see cref="ICoreObject" />.
		/// </returns>
		private static ICoreObject GetCategoryParent(ICoreContext coreContext, ICoreObject target)
		{
			if (target == null)
			{
				return coreContext.EnvironmentRootObject;
			}

			// When the category is resolved relative to the device, the TRefTSRole should not be used because it could
			// change the relation, otherwise; if the given target was resolved from a token the resolved target is the
			// parent category for creation of new category attributes.
			ICoreObject hmiInstance = HmiObjectConstants.GetCoreDeviceFromTarget(target);

			if (hmiInstance == null)
			{
				return coreContext.EnvironmentRootObject;
			}

			return hmiInstance;
		}
		#endregion
	}
}
