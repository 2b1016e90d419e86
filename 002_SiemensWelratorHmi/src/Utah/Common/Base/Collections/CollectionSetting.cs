using Siemens.Automation.Basics.FileService;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// This class represents an IHmiObjectCollectionParams objects indexed by CollectionTypeID
    /// </summary>
    internal class CollectionParamsByType : Dictionary<string, IHmiObjectCollectionParams>
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        public CollectionParamsByType()
        { 
        }
    }

    /// <summary>
    /// This class represents an entry of a CollectionSettings object.
    /// </summary>
    internal class CollectionSetting
    {
        /// <summary>
        /// Set once by the constructor. The getters are read-only, but the dictionary itself can
        /// still be changed: GetSetting adds entries to it on lookup.
        /// </summary>
        string m_Scenario = null;
        FilePath m_Path = null;
        /// <summary>
        /// Maps a type id to its params; the "Default" key, when present, serves as the fallback
        /// for unknown types.
        /// </summary>
        CollectionParamsByType m_CollectionParamsByType = null;

        /// <summary>
        /// Constructor
        /// </summary>
        internal CollectionSetting(string scenario, FilePath path, CollectionParamsByType collectionParamsByType)
        {
            m_Scenario = scenario;
            m_Path = path;
            m_CollectionParamsByType = collectionParamsByType;
        }

        /// <summary>
        /// Scenario getter
        /// </summary>
        internal string Scenario
        {
            get { return m_Scenario; }
        }

        /// <summary>
        /// Path getter
        /// </summary>
        internal FilePath Path
        {
            get { return m_Path; }
        }

        /// <summary>
        /// CollectionParamsByType getter
        /// </summary>
        internal CollectionParamsByType CollectionParamsByType
        {
            get { return m_CollectionParamsByType; }
        }
    }
}
