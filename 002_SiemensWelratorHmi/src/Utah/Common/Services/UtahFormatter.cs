using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    ////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class UtahFormatter implementing the <see cref="IUtahFormatter"/> interface. See there.
    /// </summary>
    public class UtahFormatter : IUtahFormatterDrag, IUtahFormatter
    {
        /// <summary>
        /// The context is used to load the clipboard and formatter services and to create the
        /// clipboard utility, so it must be set before any rendering.
        /// </summary>
        private IContext sourceContext;
        private CopyModes copyMode;
        private string hmiCommandId;

        private bool readOnly;

        private IDataObject m_dataObject;
        private List<RootObjectInfo> m_rootObjectInfos;

        private IClipboardService clipboardService;
        private IFormatterService formatterService;

        private object baseData;

        /// <summary>
        /// Only read in RenderData; when false the clipboard formatter is switched to no-snapshot
        /// mode before objects are added.
        /// </summary>
        private bool m_snapshotMode = true; // Default mode uses ObjectSnapshot for CopyPasteCut
        public UtahFormatter(IContext sourceContext, string hmiCommandId)
        {
            this.sourceContext = sourceContext;
            this.hmiCommandId = hmiCommandId;

            // Deep copy is the default; the mode is written into the data object as
            // "utah_copymode" when it is created, so later changes to CopyMode do not reach an
            // existing data object.
            copyMode = CopyModes.Deep;
        }

        public UtahFormatter(IContext sourceContext)
            : this(sourceContext, null)
        {
        }

        /// <summary>
        /// gets or sets the targeted <see cref="CopyModes">copy mode</see>.
        /// </summary>
        public CopyModes CopyMode
        {
            get
            {
                return copyMode;
            }
            set
            {
                copyMode = value;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets or sets the HMI command ID. It is used to create
        /// the resulting data object by using the <see cref="IFormatterService"/>.
        /// </summary>
        public string HmiCommandID
        {
            set
            {
                // The command ID is frozen once the data object exists, because it was already
                // used to create it; later assignments are ignored without error.
                if ((hmiCommandId != value) && (m_dataObject == null))
                    hmiCommandId = value;
            }
            get
            {
                return hmiCommandId;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets the source context object.
        /// </summary>
        public IContext SourceContext
        {
            get
            {
                return sourceContext;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Indicates whether the formatter is in read-only state which means
        /// no more objects can be added to the formatter data. Read-Only state
        /// will be entered as soon as the data is finally rendered to e.g.
        /// clipboard or drag/drop sequence.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Sets a base data object. This may be used to allow object
        /// editing within applications.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool SetBaseData(object o)
        {
            bool success = false;
            // Setting the same object again reports success even after the data object exists, so
            // callers can repeat the call harmlessly.
            if (baseData != o)
            {
                // Base data is fixed once the data object has been created, since it is either
                // used as the data object itself or copied into it.
                if (m_dataObject == null)
                {
                    baseData = o;
                    success = true;
                }
            }
            else
            {
                success = true;
            }

            return success;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets the format manager data object. Note that once the DataObject
        /// has been created, the base data and the command ID can no longer be changed.
        /// </summary>
        public IDataObject DataObject
        {
            get
            {
                // Reading this property creates the data object as a side effect, which freezes
                // the command ID and base data.
                EnsureDataObjectCreated();
                return m_dataObject;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Clear all formatter data.
        /// </summary>
        public void Clear()
        {
            // Clearing the data object and read-only flag unlocks the formatter, so it can collect
            // and render a new set of root objects.
            m_dataObject = null;
            m_rootObjectInfos = null;
            readOnly = false;
            baseData = null;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a HMI object to the formatter.
        /// Returns true if the object could be added to the formatter,
        /// else false. This fails e.g. when the formatter is locked
        /// because the data has been rendered prior to this call.
        /// </summary>
        /// <param name="handle">The object handle.</param>
        /// <returns>True if the object has been added to the formatter, else false.</returns>
        public bool AddRootObject(HmiObjectHandle handle)
        {
            if (handle == null)
                throw new ArgumentNullException("handle");

            // Once rendered, the formatter rejects new roots so the rendered data matches the
            // collected objects.
            if (!ReadOnly)
            {
                // An empty handle has no core object to add and is reported as not added.
                if (!handle.IsEmpty)
                {
                    InternalAddRootObject(handle.CoreObject);
                    return true;
                }
            }

            return false;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a HMI object to the formatter.
        /// Returns true if the object could be added to the formatter,
        /// else false. This fails e.g. when the formatter is locked
        /// because the data has been rendered prior to this call.
        /// </summary>
        /// <param name="hmiObject">The <see cref="IHmiObject">interface</see> of the object to be added.</param>
        /// <returns>True if the object has been added to the formatter, else false.</returns>
        public bool AddRootObject(IHmiObject hmiObject)
        {
            if (!ReadOnly && hmiObject != null)
            {
                InternalAddRootObject(hmiObject.CoreObject);
                return true;
            }

            return false;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a HMI CoreObject to the formatter.
        /// Returns true if the object could be added to the formatter,
        /// else false. This fails e.g. when the formatter is locked
        /// because the data has been rendered prior to this call.
        /// </summary>
        /// <param name="coreObject">The <see cref="ICoreObject">interface</see> of the core object to be added.</param>
        /// <returns>True if the object has been added to the formatter, else false.</returns>
        public bool AddRootObject(ICoreObject coreObject)
        {
            if (!ReadOnly && coreObject != null)
            {
                InternalAddRootObject(coreObject);
                return true;
            }

            return false;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds several selected objects. Typically applications use
        /// this method to add the contents of the the current selection
        /// list.
        /// </summary>
        /// <param name="objects">
        /// The collection of objects. The elements of the collection may be of any
        /// of the following types: <see cref="HmiObjectHandle"/>, <see cref="IHmiObject"/>, <see cref="ICoreObject"/>.
        /// All other types will be skipped.
        /// </param>
        public bool AddRootObjects(IList objects)
        {
            // A null or empty list reports false; otherwise true is returned even if every element
            // was skipped or ReadOnly is set.
            if ((objects == null) || (objects.Count == 0))
                return false;

            // Unlike the single-object overloads, this loop does not check ReadOnly.
            for (int idx = 0; idx < objects.Count; ++idx)
            {
                var element = objects[idx];

                if (element is HmiObjectHandle)
                {
                    var handle = (HmiObjectHandle) element;
                    if (!handle.IsEmpty)
                        InternalAddRootObject(handle.CoreObject);
                }
                else
                {
                    // Elements of any other type, including null, are skipped silently.
                    if (element is IHmiObject)
                        InternalAddRootObject(((IHmiObject)element).CoreObject);
                    else if (element is ICoreObject)
                        InternalAddRootObject((ICoreObject) element);
                }
            }
            return true;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Copies the data to the clipboard.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool CopyToClipboard()
        {
            return CopyToClipboard(false);
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Copies the data to the clipboard.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool CopyToClipboard(bool copy)
        {
            bool success = false;

            // Rendering happens before the clipboard service is loaded, so a failed render never
            // touches the clipboard.
            if (RenderData() && EnsureClipboardServiceLoaded())
            {
                clipboardService.SetClipboardData(m_dataObject, copy);
                success = true;
            }

            return success;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Forces rendering of data. From that moment on, the formatter
        /// is locked from changes to it's root object collection.
        /// </summary>
        /// <returns>True if the method succeeded.</returns>
        public bool RenderData()
        {
            // Repeat calls after a successful render are no-ops, which lets CopyToClipboard and
            // DoDragDrop both call this.
            if (ReadOnly)
                return true;

            // With no roots, only the command ID, base data and copy mode are rendered, and the
            // formatter stays writable.
            if ((m_rootObjectInfos == null) || (m_rootObjectInfos.Count == 0))
                return EnsureDataObjectCreated();

            // The data object must exist before the shared-formatter branch, which writes the
            // "ObjectIds" list into it.
            if (!EnsureDataObjectCreated())
                return false;

            // SharedFormatter is only non-null after EnsureDataObjectCreated has loaded the
            // formatter service, so this check must follow it.
            if (SharedFormatter != null)
            {
                StoreObjectsToSharedFormatter();
                return true;
            }

            if (!EnsureClipboardServiceLoaded())
                return false;
            using (var clipboardUtility = ClipboardUtility.CreateSourceSiteUtility(sourceContext.PeWorkingContext))
            {
                if (clipboardUtility.Formatter != null)
                {
                    // The mode has to be set on the formatter before objects are added to it.
                    if (!SnapshotMode)
                        ((IIndependentFormatterConfiguration)clipboardUtility.Formatter).SetNoSnapshotMode();

                    for (int i = 0; i < m_rootObjectInfos.Count; ++i)
                    {
                        // A core object that is not IClipboardFormattable is passed on as null.
                        IClipboardFormattable formattable = m_rootObjectInfos[i].Handle.CoreObject as IClipboardFormattable;
                        clipboardUtility.AddFormattable(formattable, ClipboardObjectRoles.SelectedObject);
                    }

                    // Formats already set on the local data object, such as copy mode and custom
                    // data, are copied onto the clipboard utility's object so they are not lost
                    // when it replaces the local one.
                    if (clipboardUtility.DataObject != null)
                    {
                        foreach (string format in m_dataObject.GetFormats())
                        {
                            object data = m_dataObject.GetData(format);
                            clipboardUtility.DataObject.SetData(format, data);
                        }
                    }

                    // The utility's data object replaces the local one; read-only is set only on
                    // this path, so a missing utility formatter leaves the formatter writable and
                    // returns false.
                    m_dataObject = clipboardUtility.DataObject;
                    readOnly = true;
                    return true;
                }
            }
            return false;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Cutting is not supported by the formatter.
        /// </summary>
        /// <param name="objects">The objects to be cut.</param>
        /// <returns>Always false.</returns>
        public bool DoEditCut(IList objects)

        {
            return false;
        }

        /// <summary>
        /// Starts a drag and drop session.
        /// </summary>
        /// <param name="control">Initiating control. The control is needed for drag and drop to function.
        /// If the control is null drag and drop is useless.
        /// </param>
        /// <param name="allowedEffects">The dragdrop effects allowed for the operation</param>
        /// <param name="dragImage">The image which can be shown during drag-drop operation. Can be null.</param>
        /// <returns>True if the operation succeeded, else false.</returns>
        public bool DoDragDrop(Control control, DragDropEffects allowedEffects, DragImage dragImage)
        {
            bool success = false;

            // RenderData runs last so a missing control or a None effect leaves the formatter
            // writable.
            if (control != null && allowedEffects != DragDropEffects.None
                && RenderData())
            {
                HmiObjectHandle[] rootObjects = InternalGetRootObjects();
                if (rootObjects != null && allowedEffects == DragDropEffects.None)
                {
                    return true;
                }


                // Handlers are attached only for the duration of the drag and removed in finally,
                // so listeners are not left on the control if DoDragDrop throws.
                control.GiveFeedback += HandleGiveFeedback;
                control.QueryContinueDrag += HandleQueryContinueDrag;

                if (dragImage != null)
                {
                    // The drag image travels inside the data object under "utah_drag_image", so
                    // drop targets can read it.
                    m_dataObject.SetData("utah_drag_image", dragImage);
                }

                DragDropEffects result = DragDropEffects.None;

                try
                {
                    result = control.DoDragDrop(m_dataObject, allowedEffects);
                }
                finally
                {
                    control.GiveFeedback -= HandleGiveFeedback;
                    control.QueryContinueDrag -= HandleQueryContinueDrag;
                }
                // Success means the drag session ran; the resulting effect is not reported to the
                // caller.
                success = true;
            }

            return success;
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Starts a drag and drop session.
        /// </summary>
        /// <param name="control">Initiating control. The control is needed for drag and drop to function.
        /// If the control is null drag and drop is useless.
        /// </param>
        /// <param name="allowedEffects">The dragdrop effects allowed for the operation</param>
        /// <returns>True if the operation succeeded, else false.</returns>
        public bool DoDragDrop(Control control, DragDropEffects allowedEffects)
        {
            return DoDragDrop(control, allowedEffects, null);
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Raised while a drag operation started by this formatter gives feedback.
        /// </summary>
        public event GiveFeedbackEventHandler GiveFeedbackEvent;

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Raised while a drag operation started by this formatter asks whether to continue.
        /// </summary>
        public event QueryContinueDragEventHandler QueryContinueDragEvent;

        private void HandleGiveFeedback(object sender, GiveFeedbackEventArgs args)
        {
            OnGiveFeedback(args);
        }

        private void HandleQueryContinueDrag(object sender, QueryContinueDragEventArgs args)
        {
            OnQueryContinueDrag(args);
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Raises the <see cref="GiveFeedbackEvent"/> event.
        /// </summary>
        protected virtual void OnGiveFeedback(GiveFeedbackEventArgs args)
        {
            // Only subscribers of this formatter are notified, and only while its own drag session
            // is running.
            if (GiveFeedbackEvent != null)
                GiveFeedbackEvent(this, args);
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Raises the <see cref="QueryContinueDragEvent"/> event.
        /// </summary>
        protected virtual void OnQueryContinueDrag(QueryContinueDragEventArgs args)
        {
            if (QueryContinueDragEvent != null)
                QueryContinueDragEvent(this, args);
        }

        private bool EnsureClipboardServiceLoaded()
        {
            // The service is loaded once and cached; a null result is retried on the next call.
            if (clipboardService == null)
                clipboardService = CopyPasteUtility.LoadClipboardService(sourceContext);

            return clipboardService != null;
        }

        private bool EnsureFormatterServiceLoaded()
        {
            // Without a source context no formatter service can be found and no data object can be
            // created.
            if (formatterService == null && sourceContext != null)
                formatterService = sourceContext.GetService(typeof(IFormatterService)) as IFormatterService;

            return formatterService != null;
        }

        private bool EnsureDataObjectCreated()
        {
            if (m_dataObject == null && EnsureFormatterServiceLoaded())
            {
                // A base data object that is already an IDataObject is used directly instead of
                // creating a new one from the command ID.
                if (baseData is IDataObject)
                {
                    m_dataObject = (IDataObject)baseData;
                }
                else
                {
                    m_dataObject = formatterService.CreateDataObject(hmiCommandId);
                    if (m_dataObject != null && baseData != null)
                        m_dataObject.SetData(baseData);
                }

                // Custom data is written only at creation, so roots added after the data object
                // exists never get their data stored.
                if (m_rootObjectInfos != null && m_rootObjectInfos.Count > 0)
                    InternalSetCustomData();

                // This runs on both branches, so a base-data IDataObject also receives the copy
                // mode.
                if (m_dataObject != null)
                    m_dataObject.SetData("utah_copymode", copyMode);
            }

            return m_dataObject != null;
        }

        private void InternalSetCustomData()
        {
            if (m_dataObject != null && m_rootObjectInfos != null && m_rootObjectInfos.Count > 0)
            {
                IDictionary<ObjectId, object> customData = null;
                for (int i = 0; i < m_rootObjectInfos.Count; ++i)
                {
                    RootObjectInfo info = m_rootObjectInfos[i];
                    if (info != null && info.Data != null)
                    {
                        if (customData == null)
                            customData = new Dictionary<ObjectId, object>();

                        // Keyed by object ID, so two roots with the same ID keep only the later
                        // data.
                        customData[info.CoreObjectId] = info.Data;
                    }
                }

                if (customData != null)
                    m_dataObject.SetData("utah_root_objectdata", customData);
            }
        }

        private void InternalAddRootObject(IHmiObject hmiObject)
        {
            if (m_rootObjectInfos == null)
                m_rootObjectInfos = new List<RootObjectInfo>();

            m_rootObjectInfos.Add(new RootObjectInfo(hmiObject));
        }

        /// <summary>
        /// Returns the index of the new root in the list, or -1 for null; the shared-formatter path
        /// collects these indices.
        /// </summary>
        internal int InternalAddRootObject(ICoreObject coreObject)
        {
            if (coreObject == null)
                return -1;

            if (m_rootObjectInfos == null)
                m_rootObjectInfos = new List<RootObjectInfo>();

            m_rootObjectInfos.Add(new RootObjectInfo(coreObject, null));
            return m_rootObjectInfos.Count - 1;
        }

        private HmiObjectHandle[] InternalGetRootObjects()
        {
            HmiObjectHandle[] rootObjects = null;
            if (m_rootObjectInfos != null)
            {
                rootObjects = new HmiObjectHandle[m_rootObjectInfos.Count];
                for (int i = 0; i < m_rootObjectInfos.Count; ++i)
                {
                    RootObjectInfo info = m_rootObjectInfos[i];
                    rootObjects[i] = info.Handle;
                }
            }
            return rootObjects;
        }

        /// <summary>
        /// Roots are handed to the shared formatter, and this data object only carries their
        /// indices there as "ObjectIds", e.g. [3, 4] if the shared formatter already held three
        /// roots.
        /// </summary>
        private void StoreObjectsToSharedFormatter()
        {
            var objectIndices = new List<int>();
            foreach (RootObjectInfo info in m_rootObjectInfos)
            {
                int index = ((UtahFormatter)SharedFormatter).InternalAddRootObject(info.CoreObject);
                if (index != -1)
                    objectIndices.Add(index);
            }
            m_dataObject.SetData("ObjectIds", objectIndices);
            readOnly = true;
        }

        private IUtahFormatter SharedFormatter
        {
            get
            {
                IUtahFormatter sharedFormatter = null;
                if (formatterService != null)
                {
                    sharedFormatter = formatterService.SharedFormatter;
                    // A formatter must not forward to itself, otherwise RenderData would append
                    // its own roots to its own list.
                    if (ReferenceEquals(this, sharedFormatter))
                        sharedFormatter = null;
                }
                return sharedFormatter;
            }
        }

        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets or sets whether the clipboard formatter uses object snapshots.
        /// </summary>
        public bool SnapshotMode
        {
            get
            {
                return m_snapshotMode;
            }
            set
            {
                m_snapshotMode = value;
            }
        }
    }
}
