/*
 * Builds an application working context and a project working context itself. The attribute set of
 * the store's environment root object serves as host for a text array attribute named Parts. A
 * ListDataAccessor reads and writes that array through two delegates. PartList, a
 * GenericPropertyListBase over Part items, keeps the array in step: each add, value change, move
 * and remove is written back, and adds, moves and removes are raised as collection events. Part
 * reports value changes through CoreValueChanged and records its deletion; TextArray is the typed
 * array stored on the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.DataAccess.Core;
using Siemens.Welrator.Hmi.BL.Common.ModernUI.PartsCollection;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.DataAccess
{
    // Data access lists: a list of business logic parts keeps an array attribute of its host
    // object in step (add, change, move, remove), raises its parts events, and is read back from it.
    public class PropertyListTests : IDisposable
    {
        /// <summary>
        /// The host attribute the lists store into. Every list made by CreateList shares it, so a
        /// new list reads what an earlier one wrote.
        /// </summary>
        private const string c_Property = "Parts";
        private readonly WorkingContext m_Root;
        private readonly WorkingContext m_Project;
        private readonly IGenericAttributeSet m_Host;

        public PropertyListTests()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            // The project context is a child of the root. DLCs are auto-loaded in both after
            // creation, root first.
            m_Project = new WorkingContext(m_Root, WorkingContextEnvironment.Project, null);
            m_Root.AutoLoadDlcs();
            m_Project.AutoLoadDlcs();
            var store = (ICoreContext)m_Project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
            // Every list in a test writes to this one attribute set.
            m_Host = (IGenericAttributeSet)store.EnvironmentRootObject.GetAttributeSet(typeof(IAdditionalAttributes));
        }

        public void Dispose()
        {
            // The project is closed before its parent root.
            m_Project.Close();
            m_Root.Close();
        }

        private PartList CreateList()
        {
            // The getter returns the accessor's fallback when the attribute is unset.
            var accessor = new ListDataAccessor<string, TextArray>(c_Property, (name, array) => m_Host.SetAttribute(name, array), (name, fallback) => (TextArray)m_Host.GetAttribute(name) ?? fallback);
            return new PartList(accessor);
        }

        /// <summary>
        /// Null when the attribute is unset; the tests use this to see that removing the last part
        /// clears the attribute.
        /// </summary>
        private string[] Stored { get { var array = (TextArray)m_Host.GetAttribute(c_Property); return array == null ? null : array.ToArray(); } }

        [Fact]
        public void AListWritesItsPartsBackToTheHostObjectAndRaisesItsEvents()
        {
            PartList list = CreateList();
            var events = new List<PartsCollectionEventReason>();
            list.CollectionChanged += (sender, e) => events.Add(e.Reason);
            var first = new Part("a");
            var second = new Part("b");

            list.Add(first);
            list.Add(second);
            // Changing a part's value after it was added writes the new value into its slot.
            first.Value = "a2";
            Assert.Equal(new[] { "a2", "b" }, Stored);

            list.Move(0, 1);
            Assert.Equal(new[] { "b", "a2" }, Stored);
            // A new list built over the same attribute reads back the stored order.
            Assert.Equal(new[] { "b", "a2" }, CreateList().Select(p => p.Value));

            list.RemoveAt(0);
            // Removing a part calls its Delete.
            Assert.True(second.Deleted);
            Assert.Equal(new[] { "a2" }, Stored);
            list.RemoveAt(0);
            // After the last removal the attribute reads null, not an empty array.
            Assert.Null(Stored);
            // The value change raises no collection event. The five events are two adds, the move
            // and two removes.
            Assert.Equal(new[] { PartsCollectionEventReason.Added, PartsCollectionEventReason.Added, PartsCollectionEventReason.Moved, PartsCollectionEventReason.Removed, PartsCollectionEventReason.Removed }, events.ToArray());
        }

        [Fact]
        public void APartDroppedByRestoreNoLongerWritesBack()
        {
            PartList list = CreateList();
            var old = new Part("a");
            list.Add(old);

            // Restore rebuilds the parts from the stored array, so list[0] is a new Part made by
            // the factory. The old part no longer writes back, so "gone" is never stored.
            list.Restore();
            old.Value = "gone";
            list[0].Value = "a2";

            Assert.Equal(new[] { "a2" }, Stored);
        }

        [Fact]
        public void AnElementOutsideTheStoredArrayIsRefused()
        {
            var accessor = new ListDataAccessor<string, TextArray>(c_Property, (name, array) => m_Host.SetAttribute(name, array), (name, fallback) => (TextArray)m_Host.GetAttribute(name) ?? fallback);
            accessor.InsertElementInArray(0, "a", 0);
            // Each of these calls addresses a position past the single stored element and is
            // refused, so the array stays as it was.
            Assert.Throws<ArgumentOutOfRangeException>(() => accessor.InsertElementInArray(1, "c", 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => accessor.ReplaceElementInArray(1, "c", 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => accessor.MoveElementInArray(0, 1));
            Assert.Equal(new[] { "a" }, Stored);
        }

        /// <summary>A typed array of texts, as the host's typed arrays are.</summary>
        private sealed class TextArray : CoreArray, IList<string>
        {
            /// <summary>
            /// The members pass through to the base's Items list, casting each element to string.
            /// </summary>
            public string this[int index] { get { return (string)Items[index]; } set { Items[index] = value; } }
            public int Count { get { return Items.Count; } }
            public bool IsReadOnly { get { return false; } }
            public void Add(string item) { Items.Add(item); }
            public void Clear() { Items.Clear(); }
            public bool Contains(string item) { return Items.Contains(item); }
            /// <summary>
            /// Copies through a temporary typed list, since Items is read through
            /// Cast&lt;string&gt;.
            /// </summary>
            public void CopyTo(string[] array, int arrayIndex) { Items.Cast<string>().ToList().CopyTo(array, arrayIndex); }
            public int IndexOf(string item) { return Items.IndexOf(item); }
            public void Insert(int index, string item) { Items.Insert(index, item); }
            public bool Remove(string item) { return Items.Remove(item); }
            public void RemoveAt(int index) { Items.RemoveAt(index); }
            IEnumerator<string> IEnumerable<string>.GetEnumerator() { return Items.Cast<string>().GetEnumerator(); }
        }

        /// <summary>A business logic part standing for one element.</summary>
        private sealed class Part : IServiceProvider, ICoreElementCacheable<string>, IDeletable
        {
            private string m_Value;
            public Part(string value) { m_Value = value; }
            /// <summary>
            /// Raising CoreValueChanged on each set is how the list learns that it must write the
            /// value back.
            /// </summary>
            public string Value { get { return m_Value; } set { m_Value = value; CoreValueChanged?.Invoke(this, EventArgs.Empty); } }
            public bool Deleted { get; private set; }
            public string CoreValue { get { return m_Value; } }
            public event EventHandler CoreValueChanged;
            /// <summary>
            /// Only records the deletion, which the first test reads through Deleted.
            /// </summary>
            public void Delete() { Deleted = true; }
            public object GetService(Type serviceType) { return null; }
        }

        private sealed class PartList : GenericPropertyListBase<Part, string, TextArray>
        {
            /// <summary>
            /// The factory turns each stored string into a new Part whenever the list reads the
            /// array.
            /// </summary>
            public PartList(IListDataAccessor<string, TextArray> accessor) : base(accessor, value => new Part(value)) { }
            /// <summary>
            /// Any new array from the host makes the list reload from storage through Restore; the
            /// array passed in is not used.
            /// </summary>
            public override void Invalidate(TextArray newArray) { Restore(); }
            public override string GetDisplayNameOf(object item) { return ((Part)item).Value; }
        }
    }
}
