/*
 * Repairs one badly named font item. It cuts off the name's last underscore suffix and then looks
 * among the item's siblings under the same parent for an item that already has that name. If one
 * exists, every reference is moved to that sibling and the bad item is deleted. Otherwise the bad
 * item is renamed. Names and sibling collections come from caches passed in by the caller, and
 * this code keeps those caches in step with each deletion or rename.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	public static class CheckRepairFontItemName
	{
		/// <summary>
		/// A type is resolved by name through reflection from the assembly that defines
		/// ICoreMultiCultureObject; its attribute set is where referring objects hold their
		/// font-item references.
		/// </summary>
		private static readonly Type s_ICoreMultiCultureObjectType = Assembly.GetAssembly(typeof(ICoreMultiCultureObject)).GetType("Siemens.Automation.ObjectFrame.ICoreMultiCultureObjectInternalData");

		internal static void RepairFontItemName(ICoreObject objectToCheckRepair, Dictionary<ObjectId, string> fontItemNameCache, Collection<ObjectId> badFontListIds, Dictionary<ObjectId, ICoreObjectCollection> fontItemSiblingsCache)
		{
			bool flag = false;
			string fontItemName = GetFontItemName(objectToCheckRepair, fontItemNameCache);
			// Everything from the last underscore onward is dropped, so "Item:1_7" becomes
			// "Item:1".
			string text = fontItemName.Remove(fontItemName.LastIndexOf("_"));
			// The siblings are read once per parent and cached; the collection includes the bad
			// item itself, but its name contains "_" and so never matches.
			if (!fontItemSiblingsCache.TryGetValue(objectToCheckRepair.GetParent().Id, out ICoreObjectCollection value))
			{
				value = objectToCheckRepair.GetParent().TryGetLinkedObjects("ParentToHmiFontItem", GetLinkedObjectsFlags.IgnoreVersionFiltering);
				fontItemSiblingsCache.Add(objectToCheckRepair.GetParent().Id, value);
			}
			foreach (ICoreObject item in value)
			{
				if (!item.IsDeleted)
				{
					string fontItemName2 = GetFontItemName(item, fontItemNameCache);
					// Only a sibling whose name has no underscore and equals the trimmed name
					// counts as the target; the loop stops at the first such sibling.
					if (!fontItemName2.Contains("_") && text == fontItemName2)
					{
						ReplaceFontListReference(objectToCheckRepair, item, badFontListIds);
						fontItemNameCache.Remove(objectToCheckRepair.Id);
						RemoveFontItemFromCache(fontItemSiblingsCache, objectToCheckRepair);
						objectToCheckRepair.Delete();
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				// No sibling holds the clean name, so the item takes it, and the cache entry is
				// replaced so later lookups return the new name.
				ICoreAttributes obj = objectToCheckRepair.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
				fontItemNameCache.Remove(objectToCheckRepair.Id);
				fontItemNameCache.Add(objectToCheckRepair.Id, text);
				obj.Name = text;
			}
		}

		internal static string GetFontItemName(ICoreObject coreFontItem, Dictionary<ObjectId, string> cache)
		{
			// A missing attribute set returns null and leaves the cache untouched, so the next
			// call tries again.
			if (!cache.TryGetValue(coreFontItem.Id, out string value))
			{
				ICoreAttributes obj = coreFontItem.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
				if (obj == null)
				{
					return value;
				}
				value = obj.Name;
				cache.Add(coreFontItem.Id, value);
			}
			return value;
		}

		internal static void RemoveFontItemFromCache(Dictionary<ObjectId, ICoreObjectCollection> fontItemSiblingsCache, ICoreObject fontItemToRemove)
		{
			ObjectId id = fontItemToRemove.GetParent().Id;
			if (fontItemSiblingsCache.TryGetValue(id, out ICoreObjectCollection value))
			{
				// The item is removed from the cached collection itself, so later sibling loops
				// skip it; the key is then stored again with the same collection.
				value.Remove(fontItemToRemove);
				fontItemSiblingsCache.Remove(id);
				fontItemSiblingsCache.Add(id, value);
			}
		}

		private static void ReplaceFontListReference(ICoreObject objectToCheckRepair, ICoreObject coreFontItem, Collection<ObjectId> badFontListIds)
		{
			using (ICoreObjectCollection coreObjectCollection = objectToCheckRepair.TryGetLinkedObjects("ExpandoReferencesInverse", GetLinkedObjectsFlags.IgnoreVersionFiltering))
			{
				foreach (ICoreObject item in coreObjectCollection)
				{
					IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)item.GetAttributeSet(s_ICoreMultiCultureObjectType);
					string[] names = genericAttributeSet.Names;
					foreach (string text in names)
					{
						// Any attribute that holds the bad item, under whatever name, is pointed
						// at the sibling that is kept.
						if (genericAttributeSet.GetAttribute(text) == objectToCheckRepair)
						{
							genericAttributeSet.SetAttribute(text, coreFontItem);
						}
					}
					// Each referring object is recorded once, so the caller's duplicate-font-list
					// step also checks it.
					if (!badFontListIds.Contains(item.Id))
					{
						badFontListIds.Add(item.Id);
					}
				}
			}
		}
	}
}
