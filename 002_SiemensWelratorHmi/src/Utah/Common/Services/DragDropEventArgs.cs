using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.Multiuser.Workflow;
using WinForms = System.Windows.Forms;



namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Represents the method that handles a DragDrop event.
    /// </summary>
    public class DragDropEventArgs : ProjectMergerDragEventArgs
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="merger"></param>
        /// <param name="control"></param>
        /// <param name="dragEventArgs"></param>
        /// <param name="dragImage"></param>
        public DragDropEventArgs(IProjectMerger merger, WinForms.Control control, WinForms.DragEventArgs dragEventArgs, DragImage dragImage)
            : base(merger, control, dragEventArgs, dragImage)
        {
            // TargetHandles starts out null. Its setter is private and nothing in this class calls
            // it, so handlers here always see null.
            m_targetHandles = null;
        }

        /// <summary>
        /// Hmi Object Handles to be dropped
        /// </summary>
        public IList TargetHandles { get { return m_targetHandles; } private set { m_targetHandles = value; } }
        private IList m_targetHandles;
    }

    /// <summary>
    /// Represents the DragDropFinished event.
    /// </summary>
    public class DragDropFinishedEventArgs : ProjectMergerEventArgs
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public DragDropFinishedEventArgs(IProjectMerger merger, WinForms.Control control, IList targetHandles, WinForms.DragDropEffects effect)
            : base(merger, control)
        {
            // Successful is true whenever a non-null list was passed in, even an empty one,
            // because Count is never negative. A null list is the only thing that makes it false.
            m_targetHandles = targetHandles;
            m_effect = effect;
        }

        /// <summary>
        /// Successful attribute
        /// </summary>
        public bool Successful { get { return m_targetHandles != null && m_targetHandles.Count >= 0; } }
        /// <summary>
        /// Sequence of Handles of objects that were inserted
        /// </summary>
        public IList TargetHandles { get { return m_targetHandles; } }
        /// <summary>
        /// DragDropEffects
        /// </summary>
        public WinForms.DragDropEffects Effect { get { return m_effect; } }
        private IList m_targetHandles;
        private WinForms.DragDropEffects m_effect;
    }
    
    /// <summary>
    /// Represents the GetTargetObjectEventArgs. Used to determine the target object on which the control should be dropped
    /// </summary>
    public class GetTargetEventArgs : ProjectMergerDragEventArgs
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public GetTargetEventArgs(IProjectMerger merger, WinForms.Control control, WinForms.DragEventArgs dragEventArgs, DragImage dragImage)
            : base(merger, control, dragEventArgs, dragImage)
        {
            // Until a handler calls SetTarget, there is no target, no property name, and the drop
            // counts as Impossible.
            m_target = HmiObjectHandle.Empty;
            m_propertyName = String.Empty;
            m_canDropObjects = CanPasteResults.Impossible;
        }
        /// <summary>
        /// The HmiObject below the Drag Cursor
        /// </summary>
        public HmiObjectHandle Target { get { return m_target; } }
        /// <summary>
        /// The Name of the property of the Target, for which the drop is intended.
        /// This can be e.g. the property of an Hmi Object like a TextGraphics or a container that takes control Objects.
        /// </summary>
        public String PropertyName { get { return m_propertyName; } }
        /// <summary>
        /// Can the drop of the objects be done?
        /// </summary>
        public CanPasteResults CanDropObjects { get { return m_canDropObjects; } }

        /// <summary>
        /// Each call will overwrite a set target or property with the new one provided.
        /// </summary>
        /// <example>
        /// <code>
        ///     MyControl.GetTargetEventArgs += delegate(object sender, GetTargetEventArgs e)
        ///                            {
        ///                                HmiObjectHandle handle;
        ///                                if (CanDrop(e.DragEventArgs, out handle) == true)
        ///                                {
        ///                                    e.SetTarget(handle, String.Empty);
        ///                                }
        ///                            };
        /// </code>
        /// </example>
        /// <param name="target"></param>
        /// <param name="propertyName"></param>
        public void SetTarget(HmiObjectHandle target, String propertyName)
        {
            // The target and property are stored before the effect is computed, and each call
            // replaces the previous pair.
            m_target = target;
            m_propertyName = propertyName;
            // The computed effect is written into the wrapped DragEventArgs, which drives the
            // cursor feedback. The same call fills m_canDropObjects through its out parameter, so
            // CanDropObjects always matches the last SetTarget.
            DragEventArgs.Effect = base.DetermineDragDropEffect(m_target, propertyName,
                                                    Merger.GetRootObjectInfosDeviceSpecific(target, (Type)null),
                                                    out m_canDropObjects);
        }



        HmiObjectHandle m_target;
        String m_propertyName;
        CanPasteResults m_canDropObjects;
    }
}
