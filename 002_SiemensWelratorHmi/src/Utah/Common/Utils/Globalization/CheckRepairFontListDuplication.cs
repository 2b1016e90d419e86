/*
 * Detects and merges font lists that are equal to a sibling under the same parent.
 * CollectAllDuplicatedFontList queries all non-built-in lists, compares each with its siblings and
 * records both ids of every equal pair. RepairFontListDuplication takes one recorded list, deletes
 * siblings that can be deleted and merges equal ones into it by moving their references and then
 * deleting them. Sibling collections and per-context culture lists are cached in dictionaries that
 * the caller passes in and later disposes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	public static class CheckRepairFontListDuplication
	{
		/// <summary>
		/// The three names are query parameters bound in CollectAllDuplicatedFontList; the first
		/// and last are excluded by exact name and the middle one by prefix.
		/// </summary>
		private const string s_GetAllFontListQuery = "USING Siemens.Automation.ObjectFrame USING Siemens.Welrator.Hmi.Utah.Globalization SELECT fl.OBJECTS FROM HmiFontListData fl WHERE fl.ICoreAttributes.Name <> $DefaultFontList AND NOT STARTSWITH(fl.ICoreAttributes.Name, $CustomFontList) AND fl.ICoreAttributes.Name <> $MenuFontList";

		public static void RepairFontListDuplication(ICoreObject coreFontList, Dictionary<Guid, IList<CultureInfo>> projectLanguagesCache, Dictionary<ObjectId, ICoreObjectCollection> fontListContextCache)
		{
			if (coreFontList == null)
			{
				throw new ArgumentNullException("coreFontList");
			}
			if (coreFontList.IsDeleted)
			{
				return;
			}
			bool flag = false;
			ICoreObjectCollection fontListSiblingCollection = GetFontListSiblingCollection(coreFontList, fontListContextCache);
			if (fontListSiblingCollection == null)
			{
				return;
			}
			foreach (ICoreObject item in fontListSiblingCollection)
			{
				if (SkipFontList(item))
				{
					continue;
				}
				// The list being repaired is never deleted or compared with itself; other siblings
				// are deleted outright when possible, and only the rest are compared for equality.
				if (!(item.Id == coreFontList.Id) && HmiFontListHelper.TryDeleteFontList(item))
				{
					flag = true;
				}
				else if (!(item.Id == coreFontList.Id) && IsSameFontList(coreFontList, item, projectLanguagesCache))
				{
					flag = true;
					RepairDuplicatedFontList(coreFontList, item);
				}
			}
			if (!flag)
			{
				return;
			}
			// The cached collection is pruned of deleted lists so that later repairs sharing this
			// parent do not revisit them; after a removal the index is stepped back so the shifted
			// entry is checked.
			for (int i = 0; i < fontListSiblingCollection.Count; i++)
			{
				if (fontListSiblingCollection[i] != null && fontListSiblingCollection[i].IsDeleted)
				{
					fontListSiblingCollection.Remove(fontListSiblingCollection[i]);
					i--;
				}
			}
		}

		internal static ICoreObjectCollection GetFontListSiblingCollection(ICoreObject coreFontList, Dictionary<ObjectId, ICoreObjectCollection> fontListContextCache)
		{
			ObjectId id = coreFontList.GetParent().Id;
			if (!fontListContextCache.TryGetValue(id, out ICoreObjectCollection value))
			{
				ICoreObject parent = coreFontList.GetParent();
				// The link used depends on the parent type: device parents use
				// DeviceToHmiFontList, and other parents use ParentToHmiFontList.
				switch (parent.GetObjectType().Name)
				{
				case "HmiDeviceData":
					value = parent.TryGetLinkedObjects("DeviceToHmiFontList", GetLinkedObjectsFlags.IgnoreVersionFiltering);
					break;
				default:
					value = parent.TryGetLinkedObjects("ParentToHmiFontList", GetLinkedObjectsFlags.IgnoreVersionFiltering);
					break;
				// For these parents null is returned without caching, and every caller then skips
				// the list.
				case "PrototypeHolder":
				case "HmiStyleItemData_V13SP1":
					return value;
				}
				fontListContextCache.Add(id, value);
			}
			return value;
		}

		internal static void CollectAllDuplicatedFontList(ICoreContext coreContext, Dictionary<Guid, IList<CultureInfo>> projectLanguagesCache, Collection<ObjectId> fontListIdCache, Dictionary<ObjectId, ICoreObjectCollection> fontListContextCache)
		{
			IQueryExpression queryExpression = coreContext.Persistence.CreateQuery(s_GetAllFontListQuery);
			queryExpression.Parameters["DefaultFontList"].Value = "DefaultFontList";
			queryExpression.Parameters["CustomFontList"].Value = "CustomFontList";
			queryExpression.Parameters["MenuFontList"].Value = "MenuFontList";
			using (ICoreObjectCollection coreObjectCollection = coreContext.GetCoreObjectCollection(queryExpression, CollectionFlag.None, true))
			{
				foreach (ICoreObject item in coreObjectCollection)
				{
					// Lists already recorded are not used again as the starting list, but they can
					// still match as siblings of another list.
					if (fontListIdCache.Contains(item.Id))
					{
						continue;
					}
					ICoreObjectCollection fontListSiblingCollection = GetFontListSiblingCollection(item, fontListContextCache);
					if (fontListSiblingCollection == null)
					{
						continue;
					}
					foreach (ICoreObject item2 in fontListSiblingCollection)
					{
						// When the lists are equal, both ids of the pair are recorded, each only
						// once.
						if (!(item2.Id == item.Id) && !SkipFontList(item2) && IsSameFontList(item, item2, projectLanguagesCache))
						{
							if (!fontListIdCache.Contains(item.Id))
							{
								fontListIdCache.Add(item.Id);
							}
							if (!fontListIdCache.Contains(item2.Id))
							{
								fontListIdCache.Add(item2.Id);
							}
						}
					}
				}
			}
		}

		private static IList<CultureInfo> GetCultures(ICoreObject coreFontList, Dictionary<Guid, IList<CultureInfo>> projectLanguagesCache)
		{
			ICoreContext context = coreFontList.Context;
			// If the context offers no ICultureManager, an empty list is cached; the culture
			// comparison in IsSameFontList then finds no difference.
			if (!projectLanguagesCache.TryGetValue(context.Id, out IList<CultureInfo> value))
			{
				value = new List<CultureInfo>();
				if (((IServiceProvider)(object)context.EnvironmentRootObject).GetService(typeof(ICultureManager)) is ICultureManager cultureManager)
				{
					foreach (CultureInfo usedCulture in cultureManager.GetUsedCultures())
					{
						value.Add(usedCulture);
					}
				}
				projectLanguagesCache.Add(context.Id, value);
			}
			return value;
		}

		private static bool IsSameFontList(ICoreObject coreFontList, ICoreObject coreFontListToCompare, Dictionary<Guid, IList<CultureInfo>> projectLanguagesCache)
		{
			ICoreAttributes obj = coreFontList.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
			ICoreAttributes coreAttributes = coreFontListToCompare.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
			if (obj == null || coreAttributes == null)
			{
				return false;
			}
			// Two lists whose names both start with "FontList_C" are treated as different whenever
			// their names differ, whatever their content.
			if (obj.Name.StartsWith("FontList_C") && coreAttributes.Name.StartsWith("FontList_C") && obj.Name != coreAttributes.Name)
			{
				return false;
			}
			IHmiFontListAttributes hmiFontListAttributes = coreFontList.GetAttributeSet(typeof(IHmiFontListAttributes)) as IHmiFontListAttributes;
			IHmiFontListAttributes hmiFontListAttributes2 = coreFontListToCompare.GetAttributeSet(typeof(IHmiFontListAttributes)) as IHmiFontListAttributes;
			if (hmiFontListAttributes == null || hmiFontListAttributes2 == null)
			{
				return false;
			}
			// Both lists must have the same IsSetAfterUseSameFont flag and ScalingFactor before
			// their per-culture values are compared.
			if (hmiFontListAttributes.IsSetAfterUseSameFont != hmiFontListAttributes2.IsSetAfterUseSameFont || hmiFontListAttributes.ScalingFactor != hmiFontListAttributes2.ScalingFactor)
			{
				return false;
			}
			ICoreMultiCultureObject coreMultiCultureObject = (ICoreMultiCultureObject)(object)coreFontList;
			ICoreMultiCultureObject coreMultiCultureObject2 = (ICoreMultiCultureObject)(object)coreFontListToCompare;
			// Only the used cultures of the first list's context are compared; a difference in any
			// one of them makes the lists unequal.
			foreach (CultureInfo culture in GetCultures(coreFontList, projectLanguagesCache))
			{
				if (coreMultiCultureObject[culture] != coreMultiCultureObject2[culture])
				{
					return false;
				}
			}
			return true;
		}

		private static bool SkipFontList(ICoreObject coreFontList)
		{
			if (!(coreFontList.GetAttributeSet(typeof(ICoreAttributes)) is ICoreAttributes coreAttributes))
			{
				return false;
			}
			// Lists whose names start with one of these three prefixes are never compared, deleted
			// or merged; a list without core attributes is not skipped.
			if (coreAttributes.Name.StartsWith("DefaultFontList") || coreAttributes.Name.StartsWith("CustomFontList") || coreAttributes.Name.StartsWith("MenuFontList"))
			{
				return true;
			}
			return false;
		}

		private static void RepairDuplicatedFontList(ICoreObject coreFontList, ICoreObject coreFontListToCompare)
		{
			using (ICoreObjectCollection coreObjectCollection = coreFontListToCompare.TryGetLinkedObjects("ExpandoReferencesInverse", GetLinkedObjectsFlags.IgnoreVersionFiltering))
			{
				foreach (ICoreObject item in coreObjectCollection)
				{
					// Each object that refers to the duplicate has its expando reference
					// attributes rewritten to point at the list that is kept.
					IGenericAttributeSet attributeSet = item.GetAttributeSet(typeof(IHmiScreenItemExpandoReferencesAttributes)) as IGenericAttributeSet;
					RepairFontListAttribute(coreFontList, coreFontListToCompare, attributeSet, expandoAttributeSet: true);
					// Screen module instances also keep font-list references in their additional
					// attributes, so that set is rewritten too.
					if (item.GetObjectType().FullName == "Siemens.Welrator.Hmi.Utah.Modules.ScreenModules.HmiScreenModuleInstanceData")
					{
						IGenericAttributeSet attributeSet2 = item.GetAttributeSet(typeof(IAdditionalAttributes)) as IGenericAttributeSet;
						RepairFontListAttribute(coreFontList, coreFontListToCompare, attributeSet2, expandoAttributeSet: false);
					}
				}
			}
			// The duplicate is deleted only after its references are moved; the result of the
			// deletion is ignored.
			HmiFontListHelper.TryDeleteFontList(coreFontListToCompare);
		}

		private static void RepairFontListAttribute(ICoreObject coreFontList, ICoreObject coreFontListToCompare, IGenericAttributeSet attributeSet, bool expandoAttributeSet)
		{
			if (attributeSet == null)
			{
				return;
			}
			string[] names = attributeSet.Names;
			foreach (string text in names)
			{
				// In the expando set, only attributes whose name contains "Font" or "Guid_" are
				// replaced; for example "LabelFont" pointing at the duplicate is switched to the
				// kept list. The additional set is not filtered by name.
				if ((!expandoAttributeSet || text.Contains("Font") || text.Contains("Guid_")) && attributeSet.GetAttribute(text) == coreFontListToCompare)
				{
					attributeSet.SetAttribute(text, coreFontList);
				}
			}
		}
	}
}
