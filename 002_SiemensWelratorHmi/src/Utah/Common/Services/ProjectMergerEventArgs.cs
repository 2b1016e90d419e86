using System;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Arguments for the ProjectMergerEvents
    /// </summary>
    public class ProjectMergerEventArgs : EventArgs
    {
        private IProjectMerger m_merger;
        private Control m_control;
        private DragDefaultBehavior m_defaultBehavior;

        /// <summary>
        /// Gets the default default behavior.
        /// </summary>
        /// <value>The default default behavior.</value>
        public static DragDefaultBehavior DefaultDefaultBehavior
        {
            get
            {
                // Every new instance starts with these three flags; handlers may change
                // DefaultBehavior per event.
                return DragDefaultBehavior.GetTarget | DragDefaultBehavior.AutoScroll |
                    DragDefaultBehavior.DropObjects;
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="merger">The merger object that caused the event</param>
        /// <param name="control">The control of the merger that caused the event</param>
        public ProjectMergerEventArgs(IProjectMerger merger, Control control)
        {
            m_merger = merger;
            m_control = control;
            m_defaultBehavior = DefaultDefaultBehavior;
        }

        /// <summary>
        /// Gets and Sets the default behavior
        /// </summary>
        public DragDefaultBehavior DefaultBehavior
        {
            get { return m_defaultBehavior; }
            set { m_defaultBehavior = value; }
        }

        /// <summary>
        /// Gets the merger object that raised the event
        /// </summary>
        public IProjectMerger Merger
        {
            get { return m_merger; }
        }

        /// <summary>
        /// Gets the control of the merger object that raised the event
        /// </summary>
        public Control Control
        {
            get { return m_control; }
        }

        /// <summary>
        /// Gets a boolean whether the merger object has HmiObjects
        /// </summary>
        public bool HasHmiObjects
        {
            get
            {
				// The cast to System.Type selects the overload that takes a Type when null is
				// passed. The merger is asked again on every read.
				System.Collections.IList rootObjectInfos = m_merger.GetRootObjectInfosDeviceSpecific(null, (System.Type)null);
                return (rootObjectInfos != null) && (rootObjectInfos.Count > 0);
            }
        }
    }
}
