namespace Siemens.Welrator.Hmi.Utah.Common.Base.Eventing
{
    using System;
    using Automation.ObjectFrame.Events;

    /// <summary>
    /// Creator for HmiObjectEventArgs.
    /// </summary>
    public class HmiObjectEventArgsCreator
    {
        /// <summary>
        /// the raw CoreObjectEventargs from the framework
        /// </summary>
        private readonly CoreObjectEventArgs s_CoreArgs;
        /// <summary>
        /// The HmiObject
        /// </summary>
        private readonly HmiObject s_HmiObject;
        /// <summary>
        /// Null means SetCreatedDuringUndo was never called, so the args keep their own default for
        /// CreatedDuringUndo.
        /// </summary>
        private bool? m_createdDuringUndo;
        /// <summary>
        /// The event args.
        /// </summary>
        private HmiObjectEventArgs m_eventArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObjectEventArgsCreator"/> class.
        /// </summary>
        /// <param name="hmiObject">The hmi object.</param>
        public HmiObjectEventArgsCreator(HmiObject hmiObject)
          : this(hmiObject, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObjectEventArgsCreator"/> class.
        /// </summary>
        /// <param name="hmiObject">The hmi object.</param>
        /// <param name="coreArgs">The core args.</param>
        public HmiObjectEventArgsCreator(HmiObject hmiObject, CoreObjectEventArgs coreArgs)
        {
            this.s_HmiObject = hmiObject;
            this.s_CoreArgs = coreArgs;
            this.m_eventArgs = null;
        }

        /// <summary>
        /// Gets the event args.
        /// </summary>
        /// <value>The event args.</value>
        public HmiObjectEventArgs EventArgs
        {
            get
            {
                if (this.m_eventArgs == null)
                {
                    this.m_eventArgs = this.DoCreateEventArgs();

                    // The undo flag is applied only to args built here, never to args assigned
                    // through the setter.
                    if (this.m_createdDuringUndo.HasValue)
                    {
                        this.m_eventArgs.CreatedDuringUndo = this.m_createdDuringUndo.Value;
                    }
                }

                return this.m_eventArgs;
            }

            set
            {
                // Assigning null makes the next get build fresh args, with the undo flag applied
                // again.
                this.m_eventArgs = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has args.
        /// </summary>
        /// <value><c>true</c> if this instance has args; otherwise, <c>false</c>.</value>
        public bool HasArgs
        {
            // Reports whether args exist without creating them, so it stays false until EventArgs
            // is read or set.
            get { return this.m_eventArgs != null; }
        }

        /// <summary>
        /// Returns the HmiObject
        /// </summary>
        /// <value>The hmi object.</value>
        public IHmiObject HmiObject
        {
            get { return this.s_HmiObject; }
        }

        /// <summary>
        /// Gets the core args.
        /// </summary>
        /// <value>The core args.</value>
        protected CoreObjectEventArgs CoreArgs
        {
            get { return this.s_CoreArgs; }
        }

        /// <summary>
        /// Gets the instance proxy.
        /// </summary>
        /// <value>The instance proxy.</value>
        protected IHmiObject InstanceProxy
        {
            // Events carry the instance proxy when the object has one, otherwise the object
            // itself.
            get { return this.s_HmiObject.InstanceProxy ?? this.s_HmiObject; }
        }

        /// <summary>
        /// Only takes effect if called before EventArgs is first read; args that already exist are
        /// not updated.
        /// </summary>
        internal void SetCreatedDuringUndo(bool duringUndo)
        {
            m_createdDuringUndo = duringUndo;
        }

        /// <summary>
        /// Does the create event args.
        /// </summary>
        protected virtual HmiObjectEventArgs DoCreateEventArgs()
        {
            return new HmiObjectEventArgs(this.InstanceProxy, this.s_CoreArgs);
        }
    }

    /// <summary>
    /// Swaps in ObjectDeletedEventArgs while keeping the base lazy creation and undo handling.
    /// </summary>
    internal class ObjectDeletedEventArgsCreator : HmiObjectEventArgsCreator
    {
        public ObjectDeletedEventArgsCreator(HmiObject hmiObject, CoreObjectEventArgs coreArgs)
            : base(hmiObject, coreArgs)
        { }

        protected override HmiObjectEventArgs DoCreateEventArgs()
        {
            return new ObjectDeletedEventArgs(InstanceProxy, CoreArgs);
        }
    }

    internal class ObjectUnDeletedEventArgsCreator : ObjectDeletedEventArgsCreator
    {
        public ObjectUnDeletedEventArgsCreator(HmiObject hmiObject, CoreObjectEventArgs coreArgs)
            : base(hmiObject, coreArgs)
        {
        }

        protected override HmiObjectEventArgs DoCreateEventArgs()
        {
            // Restored-object args are built from the proxy alone; the core args are not passed
            // on.
            return new ObjectUnDeletedEventArgs(InstanceProxy);
        }
    }
}
