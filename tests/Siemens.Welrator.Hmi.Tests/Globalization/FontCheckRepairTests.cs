/*
 * Builds a device in a fresh project store holding font items, font lists that hold one item for
 * the editing culture, and screen items that reference a list through the "Font_Text" expando
 * reference. CheckRepairDuplicatedFontItems then runs first as a check and then as a repair. The
 * check only reports and deletes nothing. The repair deletes the items whose names carry a suffix
 * and re-points lists to the clean item. It keeps one of two lists that hold the same item and
 * re-points the screen items to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.CheckRepair;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Globalization
{
    // Check-repair of fonts (run by the host's check-repair on a project's store): a font item whose
    // name carries a corrupt suffix is merged into its sibling of the clean name, a duplicated font list
    // into its twin; a check alone only reports what it found.
    public class FontCheckRepairTests : IDisposable
    {
        private readonly ProjectContext m_Project = new ProjectContext();
        private readonly CoreContext m_Store;
        private readonly ICoreObject m_Device;
        private readonly IObjectTypeInfo m_ScreenItemType;
        private readonly CultureInfo m_Culture;

        public FontCheckRepairTests()
        {
            m_Store = m_Project.Store;
            // Font lists are keyed by culture; the lists are filled and read back in the store's
            // editing culture.
            m_Culture = ((ICultureManager)m_Store.GetService(typeof(ICultureManager))).EditingCulture;
            MetaSystem meta = m_Store.MetaSystem;
            // The reference set is registered and given to the screen item type, so screen items
            // can carry the Font_Text reference that the repair re-points.
            meta.RegisterAttributeSet(typeof(IHmiScreenItemExpandoReferencesAttributes).FullName, true);
            m_ScreenItemType = meta.RegisterObjectType("Test.ScreenItem", null, typeof(IHmiScreenItemExpandoReferencesAttributes).FullName);
            m_Device = Create(HmiHostTypes.DeviceTypeName, m_Store.EnvironmentRootObject, "Device");
        }

        public void Dispose()
        {
            m_Project.Dispose();
        }

        private ICoreObject Create(string type, ICoreObject parent, string name)
        {
            return m_Store.CreateInstance(m_Store.MetaSystem.GetObjectType(type), parent, new CreateParams { Name = name });
        }

        private ICoreObject FontList(string name, ICoreObject item)
        {
            ICoreObject list = Create(HmiHostTypes.FontListTypeName, m_Device, name);
            ((ICoreMultiCultureObject)list)[m_Culture] = item;
            return list;
        }

        private ICoreObject ScreenItemUsing(ICoreObject fontList)
        {
            ICoreObject screenItem = m_Store.CreateInstance(m_ScreenItemType, m_Device, null);
            ((IGenericAttributeSet)screenItem.GetAttributeSet(typeof(IHmiScreenItemExpandoReferencesAttributes))).SetAttribute("Font_Text", fontList);
            return screenItem;
        }

        private static string Name(ICoreObject coreObject) { return coreObject.GetAttributeSet<ICoreAttributes>().Name; }

        [Fact]
        public void ACorruptFontItemIsMergedIntoItsSiblingAndTheListThatUsedItKept()
        {
            ICoreObject clean = Create(HmiHostTypes.FontItemTypeName, m_Device, "Tahoma:16:0:2:1:0");
            // This is clean's name plus a suffix. The Arial item also has a suffix, but it has no
            // clean sibling and no list uses it.
            ICoreObject corrupt = Create(HmiHostTypes.FontItemTypeName, m_Device, "Tahoma:16:0:2:1:0_5");
            ICoreObject unused = Create(HmiHostTypes.FontItemTypeName, m_Device, "Arial:16:0:2:1:0_7");
            ICoreObject list = FontList("FontList_Screen", corrupt);
            ScreenItemUsing(list);
            var check = new RecordingInfo();
            new CheckRepairDuplicatedFontItems().CheckRepairFontItems(m_Store, false, check);
            // Both suffixed items are counted, and the check alone deletes neither.
            Assert.Equal(new[] { "C00C8:1001 Found (2) corrupt HmiFontItemData object." }, check.Messages.ToArray());
            Assert.False(corrupt.IsDeleted);

            var repair = new RecordingInfo();
            new CheckRepairDuplicatedFontItems().CheckRepairFontItems(m_Store, true, repair);

            Assert.True(corrupt.IsDeleted);
            Assert.True(unused.IsDeleted);
            // The list that pointed at the corrupt item now holds the clean one and survives.
            Assert.Same(clean, ((ICoreMultiCultureObject)list)[m_Culture]);
            Assert.False(list.IsDeleted);
            Assert.Equal(new[] { "R00C8:1001 Found and repaired (2) corrupt HmiFontItemData object.", "R00C8:2001 Fixed (1) duplicated HmiFontListData object." }, repair.Messages.ToArray());
        }

        [Fact]
        public void ADuplicatedFontListIsReportedByTheCheckAndMergedByTheRepair()
        {
            ICoreObject item = Create(HmiHostTypes.FontItemTypeName, m_Device, "Tahoma:16:0:2:1:0");
            ICoreObject first = FontList("FontList_A", item);
            // Two lists holding the same item for the editing culture are duplicates; the Arial
            // list is not.
            ICoreObject twin = FontList("FontList_B", item);
            ICoreObject other = FontList("FontList_C", Create(HmiHostTypes.FontItemTypeName, m_Device, "Arial:16:0:2:1:0"));
            ScreenItemUsing(first);
            ICoreObject screenItem = ScreenItemUsing(twin);
            ScreenItemUsing(other);
            var check = new RecordingInfo();

            new CheckRepairDuplicatedFontItems().CheckRepairFontItems(m_Store, false, check);
            Assert.Equal(new[] { "C00C8:2001 Found (2) duplicated HmiFontListData object." }, check.Messages.ToArray());
            Assert.False(twin.IsDeleted);

            new CheckRepairDuplicatedFontItems().CheckRepairFontItems(m_Store, true, new RecordingInfo());
            // The test does not fix which twin survives. It requires that exactly one does, and
            // that the screen item that used twin now references the survivor.
            Assert.True(first.IsDeleted != twin.IsDeleted);
            ICoreObject kept = first.IsDeleted ? twin : first;
            Assert.Same(kept, ((IGenericAttributeSet)screenItem.GetAttributeSet(typeof(IHmiScreenItemExpandoReferencesAttributes))).GetAttribute("Font_Text"));
            Assert.False(other.IsDeleted);
        }

        /// <summary>The host's check-repair report: records the messages.</summary>
        private sealed class RecordingInfo : ICheckRepairInfo
        {
            public readonly List<string> Messages = new List<string>();
            public void Output(MessageType messageType, MultiLanguageString message)
            {
                // Every message must be an information message; any other type fails the test
                // inside the call.
                Assert.Equal(MessageType.Information, messageType);
                Messages.Add(message.ToString());
            }
        }
    }
}
