// Stand-in for Siemens.Automation.FrameApplication.ControlCommandRouting.ControlDragDropEventMediator, the
// frame's mediator that collects the drag and drop events of several controls into one set of events:
// attaching a control forwards its DragEnter, DragOver, DragLeave and DragDrop events, with the control
// as sender, until it is detached or the mediator is disposed.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Automation.FrameApplication.ControlCommandRouting
{
    public class ControlDragDropEventMediator : IDisposable
    {
        private readonly List<Control> m_controls = new List<Control>();

        public event DragEventHandler DragEnter;
        public event DragEventHandler DragOver;
        public event EventHandler DragLeave;
        public event DragEventHandler DragDrop;

        /// <summary>Forwards the control's drag and drop events; a control already attached is left as it is.</summary>
        public void AttachControl(Control control)
        {
            if (control == null) { throw new ArgumentNullException("control"); }
            if (m_controls.Contains(control)) { return; }
            m_controls.Add(control);
            control.DragEnter += OnDragEnter;
            control.DragOver += OnDragOver;
            control.DragLeave += OnDragLeave;
            control.DragDrop += OnDragDrop;
        }

        /// <summary>Stops forwarding the control's events.</summary>
        public void DetachControl(Control control)
        {
            if (control == null || !m_controls.Remove(control)) { return; }
            control.DragEnter -= OnDragEnter;
            control.DragOver -= OnDragOver;
            control.DragLeave -= OnDragLeave;
            control.DragDrop -= OnDragDrop;
        }

        public void Dispose()
        {
            foreach (Control control in m_controls.ToArray()) { DetachControl(control); }
        }

        private void OnDragEnter(object sender, DragEventArgs e) { DragEnter?.Invoke(sender, e); }
        private void OnDragOver(object sender, DragEventArgs e) { DragOver?.Invoke(sender, e); }
        private void OnDragLeave(object sender, EventArgs e) { DragLeave?.Invoke(sender, e); }
        private void OnDragDrop(object sender, DragEventArgs e) { DragDrop?.Invoke(sender, e); }
    }
}
