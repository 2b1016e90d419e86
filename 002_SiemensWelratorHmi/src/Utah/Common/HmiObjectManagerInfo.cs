/*
 * Holds settings that describe how one HMI object type is managed, filled once from a
 * name-to-value dictionary. The constructor first applies defaults, then overwrites them with
 * every recognized key. Unrecognized keys are ignored, and a value of the wrong type makes
 * construction fail with ArgumentException. The object-type-info members resolve type names
 * through Context.PeCoreContext.Meta, so Context must be set before they are first read. They
 * cache the first non-null result, so later changes to the type names or to Context do not affect
 * an already cached value.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common
{
	/// <summary>
	/// Implementation of <see cref="IHmiObjectManagerInfo"/> interface.
	/// </summary>
	public class HmiObjectManagerInfo : IHmiObjectManagerInfo
	{
        /// <summary>
        /// The HMI type is fixed at construction and cannot be replaced afterwards.
        /// </summary>
        private readonly Type s_HmiType;

        /// <summary>
        /// Trimmed, non-empty names parsed from a ';'-separated setting; this stays null when the
        /// setting was not supplied.
        /// </summary>
        private string[] m_additionalPeCoreObjectTypes;
        /// <summary>
        /// Cache for resolved additional type infos; once filled it is never null, although it may
        /// be empty.
        /// </summary>
        private IObjectTypeInfo[] m_additionalPeObjectTypeInfos;
        private IContext m_context;
        private string m_peCoreObjectType;
        /// <summary>
        /// Cache for the creation type info; it may hold the same instance as the main type info.
        /// </summary>
        private IObjectTypeInfo m_peCreationObjectTypeInfo;
		private IObjectTypeInfo m_peObjectTypeInfo;
        private ProxyTypes m_proxyType;

        public HmiObjectManagerInfo(Type hmiType, IDictionary<string, object> infos)
        {
            if (hmiType == null)
            {
                throw new System.ArgumentNullException("hmiType");
            }

            if (infos == null)
            {
                throw new System.ArgumentNullException("infos");
            }

            s_HmiType = hmiType;
            // Defaults must be applied before the dictionary so that supplied values override them
            // rather than the reverse.
            ResetValues();
            // Exceptions thrown by GetTypedValue are not caught, so a bad value aborts
            // construction.
            AddInfos(infos);
        }

        public bool AllowDuplicateNames { get; set; }

        public string AttributeMapping { get; set; }

        public string ChildTypes { get; set; }

        public ConflictResolution ConflictResolution { get; set; }

        public IContext Context
        {
            get { return m_context; }
            set { m_context = value; }
        }

        public string DefaultChildTypes { get; set; }

        public string EditorMetaId { get; set; }

        public bool HasDeviceDependentCoreTypes { get; set; }

        public bool HasInstanceFilter { get; set; }

        public Type HmiType
        {
            get { return s_HmiType; }
        }

        public bool MoveByCopyDelete { get; set; }

        public string NameScope { get; set; }

        public string ParentNotificationConstraints { get; set; }

        public string PeCoreObjectType
        {
            get { return m_peCoreObjectType; }
            set { m_peCoreObjectType = value; }
        }

        public string PeCreationCoreObjectType { get; set; }

        public IObjectTypeInfo PeCreationObjectTypeInfo
        {
            get
            {
                // Only a non-null result counts as cached; if the lookup returned null, it is
                // repeated on the next read.
                if (m_peCreationObjectTypeInfo != null)
                {
                    return m_peCreationObjectTypeInfo;
                }

                // A null or empty creation type name falls back to the main type info, which
                // throws if PeCoreObjectType is also unset.
                if (String.IsNullOrEmpty(PeCreationCoreObjectType))
                {
                    m_peCreationObjectTypeInfo = PeObjectTypeInfo;
                }
                else
                {
                    m_peCreationObjectTypeInfo = Context.PeCoreContext.Meta.GetObjectType(PeCreationCoreObjectType);
                }

                return m_peCreationObjectTypeInfo;
            }
        }

        public IObjectTypeInfo PeObjectTypeInfo
        {
			get
			{
				if (m_peObjectTypeInfo != null)
				{
					return m_peObjectTypeInfo;
				}

                // With no core type name, this throws InvalidOperationException instead of caching
                // anything.
                if (String.IsNullOrEmpty(PeCoreObjectType))
				{
					throw new InvalidOperationException("Could not find PECoreObjectType for" + HmiType + " Manager.");
				}

				m_peObjectTypeInfo = Context.PeCoreContext.Meta.GetObjectType(PeCoreObjectType);
				return m_peObjectTypeInfo;
			}
        }

        public ProxyTypes ProxyType
        {
            get { return m_proxyType; }
            set { m_proxyType = value; }
        }

        public string[] GetAdditionalPeCoreObjectTypes()
        {
            // The internal array itself is returned, or null when the setting was never supplied.
            return m_additionalPeCoreObjectTypes;
        }

        public IObjectTypeInfo[] GetAdditionalPeObjectTypeInfos()
        {
            if (m_additionalPeObjectTypeInfos != null)
            {
                return m_additionalPeObjectTypeInfos;
            }

            string[] infoStrings = GetAdditionalPeCoreObjectTypes();
            // With no configured names, an empty array is cached, so later calls skip resolution
            // entirely.
            if (infoStrings == null)
            {
                m_additionalPeObjectTypeInfos = new IObjectTypeInfo[0];
            }
            else
            {
                List<IObjectTypeInfo> addObjectTypes = new List<IObjectTypeInfo>(infoStrings.Length);
                foreach (string infotypeString in infoStrings)
                {
                    // Names the meta model cannot resolve are dropped silently; for example, "A;
                    // B;;C" gives A, B and C, and if B is unknown only the infos for A and C
                    // remain.
                    IObjectTypeInfo addType = Context.PeCoreContext.Meta.GetObjectType(infotypeString.Trim());
                    if (addType != null)
                    {
                        addObjectTypes.Add(addType);
                    }
                }

                // The array is sized to the number of types actually resolved, so it holds no null
                // gaps.
                m_additionalPeObjectTypeInfos = new IObjectTypeInfo[addObjectTypes.Count];
                if (addObjectTypes.Count > 0)
                {
                    addObjectTypes.CopyTo(m_additionalPeObjectTypeInfos, 0);
                }
            }

            return m_additionalPeObjectTypeInfos;
        }

        /// <summary>
        /// Tries to convert <paramref name="value"/> into the typed value if possible, throws an exception if not possible.
        /// </summary>
        private static T GetTypedValue<T>(object value)
        {
            // Enum.ToObject turns an integral value, such as the int 1, into the enum member with
            // that underlying value; it throws ArgumentNullException for null and
            // ArgumentException for non-integral input.
            if (typeof(T).IsEnum)
            {
                value = Enum.ToObject(typeof(T), value);
            }

            if (value is T)
            {
                return (T)value;
            }

            // Null is accepted only for reference types; null for a string returns null, but null
            // for a bool falls through to the exception.
            if (value == null && !typeof(T).IsValueType)
            {
                return (T)value;
            }

            throw new System.ArgumentException("'value' has the wrong type: expected '" + typeof(T).FullName + "', but found '" +
                                               ((value != null) ? value.GetType().FullName : "<null>") + "'.");
        }

        private void AddInfos(IDictionary<string, object> infos)
        {
            foreach (KeyValuePair<string, object> info in infos)
            {
                // Each key is applied independently; the dictionary's keys are distinct, so no
                // setting can be applied twice.
                SetKnownInfo(info.Key, info.Value);
            }
        }

        private void ResetValues()
        {
            ProxyType = ProxyTypes.None;
            AllowDuplicateNames = false;
            AttributeMapping = null;
            // Editor identifier used when the dictionary supplies no EditorMetaId.
            EditorMetaId = "Siemens.Simatic.Hmi.Utah.Common.UI.HmiSnapIn.EditorView";
            ConflictResolution = default(ConflictResolution);
            HasDeviceDependentCoreTypes = false;
            HasInstanceFilter = false;
            MoveByCopyDelete = false;
            // Default name scope, used unless the dictionary supplies NameScope.
            NameScope = "target";
            ParentNotificationConstraints = null;
            PeCoreObjectType = null;
            PeCreationCoreObjectType = null;
            m_additionalPeCoreObjectTypes = null;
        }

        private void SetAdditionalPeCoreObjectTypes(string coreObjectTypenames)
        {
            var addTypes = new List<string>();
            // Splitting on ';' yields empty pieces for adjacent or trailing separators; these are
            // filtered out after trimming.
            string[] values = coreObjectTypenames.Split(new[] { ';' });

            foreach (string val in values)
            {
                string additionalTypename = val.Trim();

                if (!string.IsNullOrEmpty(additionalTypename))
                {
                    addTypes.Add(additionalTypename);
                }
            }

            m_additionalPeCoreObjectTypes = addTypes.ToArray();
        }

        private void SetKnownInfo(string infoName, object infoValue)
        {
            // Keys must match these spellings exactly and case-sensitively; for example,
            // "PECoreObjectType" sets PeCoreObjectType, and any other key is ignored.
            switch (infoName)
            {
                case "ProxyType":
                    ProxyType = GetTypedValue<ProxyTypes>(infoValue);
                    break;

                case "AttributeMapping":
                    AttributeMapping = GetTypedValue<string>(infoValue);
                    break;

                case "AllowDuplicateNames":
                    AllowDuplicateNames = GetTypedValue<bool>(infoValue);
                    break;

                case "EditorMetaId":
                    EditorMetaId = GetTypedValue<string>(infoValue);
                    break;

                case "ConflictResolution":
                    ConflictResolution = GetTypedValue<ConflictResolution>(infoValue);
                    break;

                case "HasDeviceDependentCoreTypes":
                    HasDeviceDependentCoreTypes = GetTypedValue<bool>(infoValue);
                    break;

                case "HasInstanceFilter":
                    HasInstanceFilter = GetTypedValue<bool>(infoValue);
                    break;

                case "MoveByCopyDelete":
                    MoveByCopyDelete = GetTypedValue<bool>(infoValue);
                    break;

                case "NameScope":
                    NameScope = GetTypedValue<string>(infoValue);
                    break;

                case "ParentNotificationConstraints":
                    ParentNotificationConstraints = GetTypedValue<string>(infoValue);
                    break;

                case "PECoreObjectType":
                    PeCoreObjectType = GetTypedValue<string>(infoValue);
                    break;

                case "PECreationCoreObjectType":
                    PeCreationCoreObjectType = GetTypedValue<string>(infoValue);
                    break;

                case "AdditionalPECoreObjectTypes":
                    // The string is parsed into separate names here; the type infos are resolved
                    // later, on the first call to GetAdditionalPeObjectTypeInfos.
                    SetAdditionalPeCoreObjectTypes(GetTypedValue<string>(infoValue));
                    break;
            }
        }
    }
}
