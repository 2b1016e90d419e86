/*
 * Listens for Windows power-broadcast messages through a hidden window and turns suspend and
 * resume notifications into two multicast events. StartListen builds the invisible window and runs
 * its message loop on the calling thread with Application.Run, so that thread stays blocked until
 * StopListen closes the form. On load, the wait handle passed to the constructor is signalled
 * once, so a waiting thread learns the window exists. WndProc raises the start event for
 * query-suspend, suspend and standby, and the resume event for automatic resume.
 */
namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.PowerManagement
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Basics.Events;
    using CommonTrace;
    using CommonTrace.TraceIntegrationDotNet;

    internal class HibernateService : Form, IHibernateService
    {
        private enum Wm
        {
            /// <summary> The WM power broadcast. </summary>
            WmPowerbroadcast = 0x218
        }

        /// <summary>
        /// Listeners are held in these multicasters; the public events below only add to and remove
        /// from them.
        /// </summary>
        private readonly EventMulticaster m_InternalHiberanteResumeEvent;
        private readonly EventMulticaster m_InternalHibernateStartEvent;
        /// <summary>
        /// Holds the caller's handle until the first load, then is cleared.
        /// </summary>
        private AutoResetEvent m_OnLoadAutoResetEvent;
        /// <summary>
        /// Extended window style that keeps the window from becoming the active window.
        /// </summary>
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary> Windows Event, signals a request to suspend. </summary>
        private const uint PbtApmquerysuspend = 0x0000;

        /// <summary> Windows Event, signals that the system is suspending. </summary>
        private const uint PbtApmsuspend = 0x0004;

        /// <summary> Windows Event, signals that the system is entering standby. </summary>
        private const uint PbtApmstandby = 0x0005;

        /// <summary> Windows Event, signals that the system is resuming. </summary>
        private const uint PbtApmresumeautomatic = 0x0012;

        private static readonly ITrace Tracer =
            TraceManager.Instance.CreateTracer("Siemens.Automation.Basics.LifeCycleManagement");

        /// <summary>
        /// The handle is required because OnLoad uses it to report start-up; null throws
        /// ArgumentNullException before any state is set.
        /// </summary>
        internal HibernateService(AutoResetEvent waitForStartUp)
        {
            if (waitForStartUp == null)
            {
                throw new ArgumentNullException("waitForStartUp", "The parameter 'waitForStartUp' is null");
            }

            this.m_OnLoadAutoResetEvent = waitForStartUp;

            this.m_InternalHiberanteResumeEvent = new EventMulticaster(
                "InternalHibernateResumeMulticaster");
            this.m_InternalHibernateStartEvent = new EventMulticaster(
                "InternalHibernateStartMulticaster");
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= WS_EX_NOACTIVATE;
                return createParams;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Setting and then clearing the field makes the start-up signal fire only on the first
            // load.
            if (this.m_OnLoadAutoResetEvent != null)
            {
                this.m_OnLoadAutoResetEvent.Set();
                this.m_OnLoadAutoResetEvent = null;
            }
        }

        public event EventHandler InternalHibernateResumeEvent
        {
            add { this.m_InternalHiberanteResumeEvent.AddListener(value); }
            remove { this.m_InternalHiberanteResumeEvent.RemoveListener(value); }
        }

        public event EventHandler InternalHibernateStartEvent
        {
            add { this.m_InternalHibernateStartEvent.AddListener(value); }
            remove { this.m_InternalHibernateStartEvent.RemoveListener(value); }
        }

        /// <summary>
        /// Blocks: Application.Run pumps messages for this form until it is closed, so power
        /// messages are only handled while this call runs.
        /// </summary>
        internal void StartListen()
        {
            this.InitializeComponent();
            Application.Run(this);
        }

        /// <summary>
        /// Closing the form ends the loop started by StartListen, which then returns.
        /// </summary>
        internal void StopListen()
        {
            this.Close();
            this.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            // A case label needs a constant, so the enum value is copied into a local const int.
            const int interestWmPowerbroadcast = (int)Wm.WmPowerbroadcast;

            switch (m.Msg)
            {
                // Power broadcasts are handled here and not passed to the base WndProc; each
                // wParam test is independent.
                case interestWmPowerbroadcast:
                    if (m.WParam == (IntPtr)PbtApmsuspend)
                    {
                        HibernateService.Tracer.Info("Hibernate",
                            "A request to suspend the application is detected (PBT_APMSUSPEND).");
                        if (this.m_InternalHibernateStartEvent != null && this.m_InternalHibernateStartEvent.Count > 0)
                        {
                            this.m_InternalHibernateStartEvent.Invoke(this, new EventArgs());
                        }
                    }

                    if (m.WParam == (IntPtr)PbtApmstandby)
                    {
                        Tracer.Info("Hibernate",
                            "A request to suspend the application is detected (PBT_APMSTANDBY).");
                        if (this.m_InternalHibernateStartEvent != null && this.m_InternalHibernateStartEvent.Count > 0)
                        {
                            this.m_InternalHibernateStartEvent.Invoke(this, new EventArgs());
                        }
                    }

                    if (m.WParam == (IntPtr)PbtApmquerysuspend)
                    {
                        Tracer.Info("Hibernate",
                            "A request to suspend the application is detected (PBT_APMQUERYSUSPEND).");
                        if (this.m_InternalHibernateStartEvent != null && this.m_InternalHibernateStartEvent.Count > 0)
                        {
                            this.m_InternalHibernateStartEvent.Invoke(this, new EventArgs());
                        }
                    }

                    if (m.WParam == (IntPtr)PbtApmresumeautomatic)
                    {
                        Tracer.Info("Hibernate",
                            "The system is resuming (PBT_APMRESUMEAUTOMATIC).");
                        if (this.m_InternalHiberanteResumeEvent != null &&
                            this.m_InternalHiberanteResumeEvent.Count > 0)
                        {
                            this.m_InternalHiberanteResumeEvent.Invoke(this, new EventArgs());
                            return;
                        }
                    }

                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Application.Run shows the form, so zero size, zero opacity, an off-screen x position and
        /// no taskbar entry keep it from being seen.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ClientSize = new Size(0, 0);
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(-1000, 1000);
            this.Visible = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PowerManagementService";
            this.Opacity = 0d;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
