namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The type independent formatter of the clipboard service: it writes each added object as the
    /// XML description that the object renders, together with its type, roles, option, object
    /// resolver and view parent, into one XML text of the transport container, and reads it back as
    /// <see cref="ITargetClipboardObject"/>s.
    /// </summary>
    [Private]
    internal sealed class IndependentFormatter : IIndependentFormatter, IIndependentFormatterReadAccess
    {
        /// <summary>
        /// The data format under which the XML text is stored in the transport container.
        /// </summary>
        internal const string DataFormat = "Siemens.Automation.CommonServices.ClipboardService.IndependentFormat";

        private readonly ClipboardServiceDlc m_ClipboardService;
        private readonly bool m_ReadOnly;
        private readonly List<Entry> m_Entries = new List<Entry>();
        private IDataObject m_DataObject;
        private ObjectScopePath m_SourceScopePath;
        private IndependentFormatterStates m_State = IndependentFormatterStates.Ok;

        internal IndependentFormatter(ClipboardServiceDlc clipboardService, bool readOnly)
        {
            m_ClipboardService = clipboardService;
            m_ReadOnly = readOnly;
        }

        #region IFormatter

        /// <summary>
        /// True for a formatter that only reads a transport container.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
        }

        /// <summary>
        /// Removes all objects.
        /// </summary>
        public void Clear()
        {
            CheckWritable();
            m_Entries.Clear();
            Store();
        }

        /// <summary>
        /// Makes the transport container the clipboard content.
        /// </summary>
        public bool CopyToClipboard(bool copy)
        {
            if (m_DataObject == null)
            {
                return false;
            }
            m_ClipboardService.SetClipboardData(m_DataObject, copy);
            return true;
        }

        /// <summary>
        /// Makes the transport container the clipboard content, as object ownership.
        /// </summary>
        public bool CopyToClipboard()
        {
            return CopyToClipboard(false);
        }

        /// <summary>
        /// Binds the formatter to the transport container and reads the objects it holds.
        /// </summary>
        public void Attach(IDataObject transportContainer)
        {
            if (transportContainer == null)
            {
                throw new ArgumentNullException(nameof(transportContainer));
            }
            m_DataObject = transportContainer;
            Read(transportContainer.GetData(DataFormat) as string);
        }

        /// <summary>
        /// Releases the transport container.
        /// </summary>
        public IDataObject Detach()
        {
            IDataObject dataObject = m_DataObject;
            m_DataObject = null;
            return dataObject;
        }

        /// <summary>
        /// True unless the formatter is read-only.
        /// </summary>
        public bool SupportsWritableAccess
        {
            get { return !m_ReadOnly; }
        }

        /// <summary>
        /// 1 if the container holds this formatter's data, else 0.
        /// </summary>
        public int CanAttach(IDataObject transportContainer)
        {
            return transportContainer != null && transportContainer.GetDataPresent(DataFormat) ? 1 : 0;
        }

        /// <summary>
        /// Drops the container and the objects.
        /// </summary>
        public void Close()
        {
            Detach();
            m_Entries.Clear();
        }

        #endregion IFormatter

        #region IIndependentFormatter

        /// <summary>
        /// Adds the object as selected object below its view parent (added first if it is not yet in).
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, IClipboardFormattable viewSpecificParent, string option)
        {
            int? sourceObjectId;
            int? viewSpecificParentId;
            Add(sourceObject, viewSpecificParent, option, out sourceObjectId, out viewSpecificParentId);
        }

        /// <summary>
        /// Adds the object as selected object below the view parent of the given id.
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, int viewSpecificParentId, string option)
        {
            int? sourceObjectId;
            Add(sourceObject, viewSpecificParentId, option, out sourceObjectId);
        }

        /// <summary>
        /// Adds the object as selected object below its view parent and returns both ids.
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, IClipboardFormattable viewSpecificParent, string option, out int? sourceObjectId, out int? viewSpecificParentId)
        {
            viewSpecificParentId = null;
            if (viewSpecificParent != null)
            {
                Entry parent = m_Entries.Find(entry => ReferenceEquals(entry.Source, viewSpecificParent))
                    ?? AddEntry(viewSpecificParent, ClipboardObjectRoles.ViewSpecificParent, null, null);
                viewSpecificParentId = parent.Id;
            }
            sourceObjectId = AddEntry(sourceObject, ClipboardObjectRoles.SelectedObject, option, viewSpecificParentId).Id;
        }

        /// <summary>
        /// Adds the object as selected object below the view parent of the given id and returns its id.
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, int viewSpecificParentId, string option, out int? sourceObjectId)
        {
            sourceObjectId = AddEntry(sourceObject, ClipboardObjectRoles.SelectedObject, option, viewSpecificParentId).Id;
        }

        /// <summary>
        /// Adds the object in the given roles.
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option)
        {
            int? sourceObjectId;
            Add(sourceObject, roles, option, out sourceObjectId);
        }

        /// <summary>
        /// Adds the object in the given roles and returns its id.
        /// </summary>
        public void Add(IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option, out int? sourceObjectId)
        {
            sourceObjectId = AddEntry(sourceObject, roles, option, null).Id;
        }

        /// <summary>
        /// Replaces the description of the object with the given id by prebuilt raw data.
        /// </summary>
        public void InsertRaw(int sourceObjectId, string rawData)
        {
            CheckWritable();
            Entry entry = m_Entries.Find(e => e.Id == sourceObjectId);
            if (entry == null)
            {
                throw new ArgumentException("No object with this id.", nameof(sourceObjectId));
            }
            entry.RawData = rawData;
            Store();
        }

        /// <summary>
        /// Inserts the object under the given id with prebuilt raw data instead of rendering it.
        /// </summary>
        public void InsertRaw(int sourceObjectId, IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option, int? parentId)
        {
            CheckWritable();
            if (sourceObject == null)
            {
                throw new ArgumentNullException(nameof(sourceObject));
            }
            m_Entries.RemoveAll(e => e.Id == sourceObjectId);
            m_Entries.Add(new Entry(sourceObjectId, sourceObject.Type, sourceObject.ObjectResolver, roles, option, parentId, null) { Source = sourceObject });
            Store();
        }

        /// <summary>
        /// The object with the given id, or null.
        /// </summary>
        public ITargetClipboardObject GetClipboardObject(int id)
        {
            foreach (ITargetClipboardObject clipboardObject in GetClipboardObjects())
            {
                if (clipboardObject.SourceHandle == id)
                {
                    return clipboardObject;
                }
            }
            return null;
        }

        /// <summary>
        /// All objects, in the order they were added.
        /// </summary>
        public ITargetClipboardObjectList GetClipboardObjects()
        {
            return CreateTargetObjects(entry => true);
        }

        /// <summary>
        /// The objects whose type the filter accepts.
        /// </summary>
        public ITargetClipboardObjectList GetClipboardObjects(ClipboardTypeDescriptorFilterCallback filter)
        {
            IClipboardTypeDescriptorCollection descriptors = ClipboardTypeDescriptors;
            return CreateTargetObjects(entry => filter(Descriptor(descriptors, entry.Type)));
        }

        /// <summary>
        /// The objects whose roles the filter accepts.
        /// </summary>
        public ITargetClipboardObjectList GetClipboardObjects(ClipboardObjectRoleFilterCallback filter)
        {
            return CreateTargetObjects(entry => filter(entry.Roles));
        }

        /// <summary>
        /// Writes a trace line if the container could not be read.
        /// </summary>
        public void LogErrorFeedback()
        {
            if (m_State != IndependentFormatterStates.Ok)
            {
                System.Diagnostics.Trace.TraceWarning("Clipboard data could not be read: {0}", m_State);
            }
        }

        /// <summary>
        /// Not bound to a project.
        /// </summary>
        public string ProjectId
        {
            get { return null; }
        }

        /// <summary>
        /// The scope path of the copied objects, as the source set it.
        /// </summary>
        public ObjectScopePath SourceScopePath
        {
            get { return m_SourceScopePath; }
            set { m_SourceScopePath = value; }
        }

        /// <summary>
        /// The types of the objects, in the order they first occur.
        /// </summary>
        public IClipboardTypeDescriptorCollection ClipboardTypeDescriptors
        {
            get
            {
                ClipboardTypeDescriptorCollection descriptors = new ClipboardTypeDescriptorCollection();
                foreach (Entry entry in m_Entries)
                {
                    ClipboardTypeDescriptor descriptor = (ClipboardTypeDescriptor)Descriptor(descriptors, entry.Type);
                    if (descriptor == null)
                    {
                        descriptor = new ClipboardTypeDescriptor(entry.Type);
                        descriptors.Add(descriptor);
                    }
                    descriptor.AddInstance(entry.Roles);
                }
                return descriptors;
            }
        }

        /// <summary>
        /// Ok, or the error met when the container was read.
        /// </summary>
        public IndependentFormatterStates State
        {
            get { return m_State; }
        }

        /// <summary>
        /// The XML text of all objects.
        /// </summary>
        public string SharedRawData
        {
            get { return Write(); }
            set
            {
                CheckWritable();
                Read(value);
                Store();
            }
        }

        /// <summary>
        /// The formatter itself, which reads only this format.
        /// </summary>
        public IIndependentFormatterReadAccess GetVersionIndependentReadAccess()
        {
            return this;
        }

        #endregion IIndependentFormatter

        #region Private methods

        private Entry AddEntry(IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option, int? parentId)
        {
            CheckWritable();
            if (sourceObject == null)
            {
                throw new ArgumentNullException(nameof(sourceObject));
            }
            StringBuilder rawData = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(rawData, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true }))
            {
                sourceObject.Render(writer);
            }
            int id = m_Entries.Count == 0 ? 1 : m_Entries[m_Entries.Count - 1].Id + 1;
            Entry entry = new Entry(id, sourceObject.Type, sourceObject.ObjectResolver, roles, option, parentId, rawData.ToString()) { Source = sourceObject };
            m_Entries.Add(entry);
            Store();
            return entry;
        }

        private ITargetClipboardObjectList CreateTargetObjects(Predicate<Entry> match)
        {
            IClipboardTypeDescriptorCollection descriptors = ClipboardTypeDescriptors;
            Dictionary<int, ITargetClipboardObject> byId = new Dictionary<int, ITargetClipboardObject>();
            TargetClipboardObjectList result = new TargetClipboardObjectList();
            foreach (Entry entry in m_Entries)
            {
                ITargetClipboardObject parent = null;
                if (entry.ParentId.HasValue)
                {
                    byId.TryGetValue(entry.ParentId.Value, out parent);
                }
                ITargetClipboardObject target = new TargetClipboardObject(m_ClipboardService.WorkingContext, entry.ObjectResolver,
                    Descriptor(descriptors, entry.Type), parent, entry.Option, entry.Roles, entry.Id, entry.RawData);
                byId[entry.Id] = target;
                if (match(entry))
                {
                    result.Add(target);
                }
            }
            return result;
        }

        private static IClipboardTypeDescriptor Descriptor(IClipboardTypeDescriptorCollection descriptors, string type)
        {
            foreach (IClipboardTypeDescriptor descriptor in descriptors)
            {
                if (descriptor.Type == type)
                {
                    return descriptor;
                }
            }
            return null;
        }

        private void CheckWritable()
        {
            if (m_ReadOnly)
            {
                throw new InvalidOperationException("The formatter is read-only.");
            }
        }

        /// <summary>
        /// Writes all objects into the transport container.
        /// </summary>
        private void Store()
        {
            if (m_DataObject != null)
            {
                m_DataObject.SetData(DataFormat, Write());
            }
        }

        private string Write()
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("ClipboardObjects");
                foreach (Entry entry in m_Entries)
                {
                    writer.WriteStartElement("Object");
                    writer.WriteAttributeString("Id", entry.Id.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Type", entry.Type ?? string.Empty);
                    writer.WriteAttributeString("Roles", entry.Roles.ToString());
                    if (entry.ObjectResolver != null)
                    {
                        writer.WriteAttributeString("ObjectResolver", entry.ObjectResolver);
                    }
                    if (entry.Option != null)
                    {
                        writer.WriteAttributeString("Option", entry.Option);
                    }
                    if (entry.ParentId.HasValue)
                    {
                        writer.WriteAttributeString("Parent", entry.ParentId.Value.ToString(CultureInfo.InvariantCulture));
                    }
                    if (entry.RawData != null)
                    {
                        writer.WriteElementString("RawData", entry.RawData);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private void Read(string text)
        {
            m_Entries.Clear();
            m_State = IndependentFormatterStates.Ok;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            try
            {
                XmlDocument document = new XmlDocument { XmlResolver = null };
                document.LoadXml(text);
                foreach (XmlElement element in document.DocumentElement.SelectNodes("Object"))
                {
                    string parent = element.GetAttribute("Parent");
                    XmlElement rawData = element["RawData"];
                    m_Entries.Add(new Entry(
                        int.Parse(element.GetAttribute("Id"), CultureInfo.InvariantCulture),
                        element.GetAttribute("Type"),
                        element.HasAttribute("ObjectResolver") ? element.GetAttribute("ObjectResolver") : null,
                        (ClipboardObjectRoles)Enum.Parse(typeof(ClipboardObjectRoles), element.GetAttribute("Roles")),
                        element.HasAttribute("Option") ? element.GetAttribute("Option") : null,
                        parent.Length == 0 ? (int?)null : int.Parse(parent, CultureInfo.InvariantCulture),
                        rawData == null ? null : rawData.InnerText));
                }
            }
            catch (Exception exception) when (exception is XmlException || exception is FormatException || exception is ArgumentException)
            {
                m_Entries.Clear();
                m_State = IndependentFormatterStates.DataError;
            }
        }

        #endregion Private methods

        /// <summary>
        /// One object in the transport container.
        /// </summary>
        private sealed class Entry
        {
            internal readonly int Id;
            internal readonly string Type;
            internal readonly string ObjectResolver;
            internal readonly ClipboardObjectRoles Roles;
            internal readonly string Option;
            internal readonly int? ParentId;
            internal string RawData;
            internal IClipboardFormattable Source;

            internal Entry(int id, string type, string objectResolver, ClipboardObjectRoles roles, string option, int? parentId, string rawData)
            {
                Id = id;
                Type = type;
                ObjectResolver = objectResolver;
                Roles = roles;
                Option = option;
                ParentId = parentId;
                RawData = rawData;
            }
        }
    }
}
