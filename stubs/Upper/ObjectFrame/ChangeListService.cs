// Stand-in for the host object model's change list service (Siemens.Automation.ObjectFrame.ChangeList and
// .ChangeList.Data): per target object and compiler type one change list, which keeps whether it is valid
// and the entries recorded in it (one a change; the code only counts them, so an entry keeps nothing of
// the change). The DLC "Siemens.Automation.ObjectFrame.ChangeList.ChangeListService" holds the
// change lists of its working context in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.ChangeList.Data;

namespace Siemens.Automation.ObjectFrame.ChangeList.Data
{
    /// <summary>One recorded change (the code only counts them).</summary>
    public class ChangeListEntry
    {
    }

    /// <summary>The entries of a change list, in the order they were recorded.</summary>
    public class ChangeListEntryCollection : ReadOnlyCollection<ChangeListEntry>
    {
        public ChangeListEntryCollection(IList<ChangeListEntry> entries) : base(entries) { }
    }

    public interface IChangeList
    {
        /// <summary>Only a valid change list is written to.</summary>
        bool Valid { get; set; }

        ChangeListEntryCollection ChangeListEntries { get; }

        void AddEntry(IBrowsable changedObject, string subType, IBrowsable anchorObject, string[] changedProperties, ChangeType changeType);
    }

    public interface IChangeListService
    {
        /// <summary>The change lists of a compiler type.</summary>
        IEnumerable this[string compilerType] { get; }

        /// <summary>The change list of a target for a compiler type; null if there is none and none is to be created.</summary>
        IChangeList GetChangeList(ICoreObject target, string compilerType, bool createIfNotExist);
    }
}

namespace Siemens.Automation.ObjectFrame.ChangeList
{
    public sealed class ChangeListService : IDlc, IChangeListService
    {
        private readonly Dictionary<Tuple<ICoreObject, string>, ChangeList> m_changeLists = new Dictionary<Tuple<ICoreObject, string>, ChangeList>();

        public IEnumerable this[string compilerType]
        {
            get { return m_changeLists.Where(entry => entry.Key.Item2 == compilerType).Select(entry => entry.Value).ToArray(); }
        }

        public IChangeList GetChangeList(ICoreObject target, string compilerType, bool createIfNotExist)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            var key = Tuple.Create(target, compilerType);
            ChangeList changeList;
            if (!m_changeLists.TryGetValue(key, out changeList) && createIfNotExist)
            {
                changeList = new ChangeList();
                m_changeLists.Add(key, changeList);
            }
            return changeList;
        }

        private sealed class ChangeList : IChangeList
        {
            private readonly List<ChangeListEntry> m_entries = new List<ChangeListEntry>();

            public bool Valid { get; set; }

            public ChangeListEntryCollection ChangeListEntries { get { return new ChangeListEntryCollection(m_entries.ToArray()); } }

            public void AddEntry(IBrowsable changedObject, string subType, IBrowsable anchorObject, string[] changedProperties, ChangeType changeType)
            {
                m_entries.Add(new ChangeListEntry());
            }
        }

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
        public void PreDetach() { }
        public void Detach() { m_changeLists.Clear(); }
    }
}
