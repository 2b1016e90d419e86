/*
 * Finds font items that have broken names or that nothing references, and font lists that
 * duplicate each other, then reports them and, in repair mode, fixes them. CheckRepairFontItems
 * first handles the badly named items, which also records the font lists whose references it
 * redirected. It then collects duplicated font lists into the same id list and, when repairing,
 * deletes or merges those lists before writing one message per category. UpgradeFontItems runs the
 * same steps without reporting, but deletes every unreferenced font item instead of only the badly
 * named ones. Both public methods share four caches owned by the instance, and both clear those
 * caches at the end of the call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.CheckRepair;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	public class CheckRepairDuplicatedFontItems
	{
		/// <summary>
		/// Selects font items whose name contains an underscore and matches the LIKE pattern of a
		/// colon, then 0 or 1, then an underscore; for example "Item:1_7" matches and "Item:1" does
		/// not.
		/// </summary>
		private const string s_GetBadNameFontItemQuery = "USING Siemens.Automation.ObjectFrame USING Siemens.Welrator.Hmi.Utah.Globalization " + "SELECT fi.OBJECTS " + "FROM HmiFontItemData fi " + "WHERE INDEXOF('_', fi.ICoreAttributes.Name, 0) <> -1 " + "AND LIKE(fi.ICoreAttributes.Name, '%[:][01][_]%', true)";

		private const string s_GetAllFontItemQuery = "USING Siemens.Automation.ObjectFrame USING Siemens.Welrator.Hmi.Utah.Globalization SELECT fi.OBJECTS FROM HmiFontItemData fi ";

		/// <summary>
		/// Cached used-culture lists, keyed by context id, so that the cultures are looked up once
		/// per context during a run.
		/// </summary>
		private Dictionary<Guid, IList<CultureInfo>> m_projectLanguagesCache;

		/// <summary>
		/// Cached item names, keyed by object id; repairs that rename an item update this entry so
		/// later comparisons see the new name.
		/// </summary>
		private Dictionary<ObjectId, string> m_fontItemNameCache;

		/// <summary>
		/// Cached font-item children, keyed by parent id; these collections are owned here and
		/// disposed in DisposeCache.
		/// </summary>
		private Dictionary<ObjectId, ICoreObjectCollection> m_fontItemSiblingsCache;

		/// <summary>
		/// Cached font-list sibling collections, keyed by parent id; these are also disposed in
		/// DisposeCache.
		/// </summary>
		private Dictionary<ObjectId, ICoreObjectCollection> m_fontListContextCache;

		private Dictionary<Guid, IList<CultureInfo>> ProjectLanguagesCache => m_projectLanguagesCache;

		private Dictionary<ObjectId, string> FontItemNameCache => m_fontItemNameCache;

		private Dictionary<ObjectId, ICoreObjectCollection> FontItemSiblingsCache => m_fontItemSiblingsCache;

		private Dictionary<ObjectId, ICoreObjectCollection> FontListContextCache => m_fontListContextCache;

		public CheckRepairDuplicatedFontItems()
		{
			m_projectLanguagesCache = new Dictionary<Guid, IList<CultureInfo>>();
			m_fontItemNameCache = new Dictionary<ObjectId, string>();
			m_fontItemSiblingsCache = new Dictionary<ObjectId, ICoreObjectCollection>();
			m_fontListContextCache = new Dictionary<ObjectId, ICoreObjectCollection>();
		}

		public void CheckRepairFontItems(ICoreContext coreContext, bool repair, ICheckRepairInfo info)
		{
			Collection<ObjectId> fontListIdCache = new Collection<ObjectId>();
			// The count is the number of query matches, even when repair is false and nothing is
			// changed.
			int num = RepairCorruptFontItems(coreContext, fontListIdCache, repair);
			// This runs after the item repair so that font lists whose references were redirected
			// are already in fontListIdCache; collection only adds ids that are not already there.
			CheckRepairFontListDuplication.CollectAllDuplicatedFontList(coreContext, ProjectLanguagesCache, fontListIdCache, FontListContextCache);
			if (repair)
			{
				RepairDuplicatedFontLists(coreContext, fontListIdCache);
				if (num > 0)
				{
					string messageTextBody = $"Found and repaired ({num}) corrupt HmiFontItemData object.";
					GenerateEntry(info, MessageType.Information, "1001", messageTextBody, repair: true);
				}
				if (fontListIdCache.Count > 0)
				{
					string messageTextBody2 = $"Fixed ({fontListIdCache.Count}) duplicated HmiFontListData object.";
					GenerateEntry(info, MessageType.Information, "2001", messageTextBody2, repair: true);
				}
			}
			else
			{
				if (num > 0)
				{
					string messageTextBody3 = $"Found ({num}) corrupt HmiFontItemData object.";
					GenerateEntry(info, MessageType.Information, "1001", messageTextBody3);
				}
				if (fontListIdCache.Count > 0)
				{
					string messageTextBody4 = $"Found ({fontListIdCache.Count}) duplicated HmiFontListData object.";
					GenerateEntry(info, MessageType.Information, "2001", messageTextBody4);
				}
			}
			// The caches hold collections tied to this context, so each run must start empty.
			DisposeCache();
		}

		public void UpgradeFontItems(ICoreContext coreContext)
		{
			if (coreContext == null)
			{
				throw new ArgumentNullException("coreContext");
			}
			Collection<ObjectId> fontListIdCache = new Collection<ObjectId>();
			// Unlike the check path, this deletes any font item that nothing links to, whatever
			// its name.
			DeleteUnusedFontItems(coreContext);
			CheckRepairFontListDuplication.CollectAllDuplicatedFontList(coreContext, ProjectLanguagesCache, fontListIdCache, FontListContextCache);
			RepairDuplicatedFontLists(coreContext, fontListIdCache);
			DisposeCache();
		}

		private static void GenerateEntry(ICheckRepairInfo info, MessageType messageType, string shortMessageId, string messageTextBody, bool repair = false)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			// For example, repair true with id "1001" gives "R00C8:1001 Found and repaired (3)
			// corrupt HmiFontItemData object.", and a check run gives the same text with a "C"
			// prefix.
			string text = ((!repair) ? "C" : "R") + "00C8" + ':' + shortMessageId + ' ' + messageTextBody;
			info.Output(messageType, new MultiLanguageString(text));
		}

		private void RepairDuplicatedFontLists(ICoreContext coreContext, Collection<ObjectId> fontListIdCache)
		{
			foreach (ObjectId fontListId in fontListIdCache)
			{
				ICoreObject coreObject = coreContext.Persistence.ProjectContext.LookupInstance(fontListId);
				// The list is looked up in the project first and then in the library; ids found in
				// neither are skipped.
				if (coreObject == null && (coreObject = coreContext.Persistence.LibraryContext.LookupInstance(fontListId)) == null)
				{
					continue;
				}
				// A list that cannot be deleted is merged instead: other lists equal to it have
				// their references moved onto it.
				if (!HmiFontListHelper.TryDeleteFontList(coreObject))
				{
					CheckRepairFontListDuplication.RepairFontListDuplication(coreObject, ProjectLanguagesCache, FontListContextCache);
				}
			}
		}

		private void DeleteUnusedFontItems(ICoreContext coreContext)
		{
			IQueryExpression expression = coreContext.Persistence.CreateQuery(s_GetAllFontItemQuery);
			using (ICoreObjectCollection coreObjectCollection = coreContext.GetCoreObjectCollection(expression, CollectionFlag.None, true))
			{
				foreach (ICoreObject item in coreObjectCollection)
				{
					TryDeleteUnusedFontItem(item);
				}
			}
		}

		private int RepairCorruptFontItems(ICoreContext coreContext, Collection<ObjectId> fontListIdCache, bool repair)
		{
			IQueryExpression expression = coreContext.Persistence.CreateQuery(s_GetBadNameFontItemQuery);
			using (ICoreObjectCollection coreObjectCollection = coreContext.GetCoreObjectCollection(expression, CollectionFlag.None, true))
			{
				if (repair)
				{
					foreach (ICoreObject item in coreObjectCollection)
					{
						if (!TryDeleteUnusedFontItem(item))
						{
							CheckRepairFontItemName.RepairFontItemName(item, FontItemNameCache, fontListIdCache, FontItemSiblingsCache);
						}
					}
				}
				// The count is taken from the query result, so it includes items deleted in the
				// loop above.
				return coreObjectCollection.Count;
			}
		}

		/// <summary>
		/// Sibling and context collections are disposed before their dictionaries are cleared, and
		/// culture lists are emptied as well.
		/// </summary>
		private void DisposeCache()
		{
			if (m_fontItemNameCache != null)
			{
				m_fontItemNameCache.Clear();
			}
			if (m_projectLanguagesCache != null)
			{
				foreach (KeyValuePair<Guid, IList<CultureInfo>> item in m_projectLanguagesCache)
				{
					if (item.Value != null)
					{
						item.Value.Clear();
					}
				}
				m_projectLanguagesCache.Clear();
			}
			if (m_fontItemSiblingsCache != null)
			{
				foreach (KeyValuePair<ObjectId, ICoreObjectCollection> item2 in m_fontItemSiblingsCache)
				{
					item2.Value?.Dispose();
				}
				m_fontItemSiblingsCache.Clear();
			}
			if (m_fontListContextCache != null)
			{
				foreach (KeyValuePair<ObjectId, ICoreObjectCollection> item3 in m_fontListContextCache)
				{
					item3.Value?.Dispose();
				}
				m_fontListContextCache.Clear();
			}
		}

		private bool TryDeleteUnusedFontItem(ICoreObject objectToCheckRepair)
		{
			if (objectToCheckRepair == null)
			{
				throw new ArgumentNullException("objectToCheckRepair");
			}
			// An item already deleted by an earlier step counts as handled, so the caller does not
			// try to rename it.
			if (objectToCheckRepair.IsDeleted)
			{
				return true;
			}
			// The item is unused when no object links to it through ExpandoReferencesInverse; it
			// is dropped from the sibling cache first so that later sibling scans do not see it.
			if (objectToCheckRepair.GetLinkedObjects("ExpandoReferencesInverse", GetLinkedObjectsFlags.IgnoreVersionFiltering).Count == 0)
			{
				CheckRepairFontItemName.RemoveFontItemFromCache(FontItemSiblingsCache, objectToCheckRepair);
				objectToCheckRepair.Delete();
				return true;
			}
			return false;
		}
	}
}
