// Part of the stand-in for the host object model (Siemens.Automation.ObjectFrame): a core object is a
// browsable of the generic browser. Its browsable type is its object type; its related objects are the
// objects it links under the relations asked for, filtered and sorted as asked. The plant-link navigation
// flags read the links as the store keeps them (the store has no plant-link objects apart from them).
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Which objects a navigation over links reaches.</summary>
    [Flags]
    public enum NavigationFlags
    {
        None = 0,
        AllPlantLinkObjects = 1
    }

    public partial class CoreObject : IBrowsable
    {
        /// <summary>The store keeps objects, no link objects.</summary>
        public bool IsLink { get { return false; } }

        /// <summary>Several relations are read in one query.</summary>
        public bool SupportsMultiRelationQuery { get { return true; } }

        public IBrowsableTypeInfo GetBrowsableType() { return new BrowsableTypeInfo(m_type); }

        /// <summary>The objects linked under the relations (unknown relations throw, as GetLinkedObjects does), in the relations' order or the sorter's.</summary>
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null) { throw new ArgumentNullException("relationNames"); }
            // A relation is asked for by its name or its full name; the store keeps links under its name.
            List<IBrowsable> related = relationNames.Select(name => m_type.GetRelation(name) == null ? name : m_type.GetRelation(name).Name)
                .SelectMany(name => GetLinkedObjects(name).Cast<IBrowsable>())
                .Where(b => filter == null || filter.MatchesFilter(b)).ToList();
            if (sorter != null) { related.Sort(sorter.Compare); }
            return new BrowsableCollection(related, sorter, filter, collectionBehavior);
        }

        public ICoreObject GetLinkedObject(string relationName, NavigationFlags flags) { return GetLinkedObject(relationName); }

        public ICoreObjectCollection GetLinkedObjects(string relationName, NavigationFlags flags) { return GetLinkedObjects(relationName); }

        /// <summary>An object type as the generic browser sees it.</summary>
        private sealed class BrowsableTypeInfo : IBrowsableTypeInfo
        {
            private readonly ObjectTypeInfo m_typeInfo;

            public BrowsableTypeInfo(ObjectTypeInfo typeInfo) { m_typeInfo = typeInfo; }

            public string TypeName { get { return m_typeInfo.FullName; } }

            public IBrowsableTypeInfo[] GetBaseTypes()
            {
                return m_typeInfo.BaseType == null ? new IBrowsableTypeInfo[0] : new IBrowsableTypeInfo[] { new BrowsableTypeInfo(m_typeInfo.BaseType) };
            }

            /// <summary>The core attribute that holds an object's name.</summary>
            public string GetNameOfNameAttribute() { return "Name"; }

            public MultiLanguageString GetLocalizedTypeName(bool plural) { return new MultiLanguageString(m_typeInfo.Name); }

            public MultiLanguageString GetLocalizedAttributeName(string attributeName) { return new MultiLanguageString(attributeName); }

            /// <summary>The store has no icons (missing art).</summary>
            public ImageResource GetIcon() { return null; }
        }
    }
}
