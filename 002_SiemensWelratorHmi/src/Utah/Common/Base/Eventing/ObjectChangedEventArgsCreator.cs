namespace Siemens.Welrator.Hmi.Utah.Common.Base.Eventing
{
    using Siemens.Automation.ObjectFrame.Events;

    /// <summary>
    /// Creator for the object changed event args
    /// </summary>
    public class ObjectChangedEventArgsCreator : HmiObjectEventArgsCreator
    {
        /// <summary>
        /// The old value
        /// </summary>
        private readonly object s_OldValue;

        /// <summary>
        /// The property name
        /// </summary>
        private readonly string s_PropertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectChangedEventArgsCreator" /> class.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        public ObjectChangedEventArgsCreator(HmiObject hmiObject, string propertyName, object oldValue)
            : this(hmiObject, propertyName, oldValue, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectChangedEventArgsCreator" /> class.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="coreArgs">The core object event args.</param>
        public ObjectChangedEventArgsCreator(HmiObject hmiObject, string propertyName, object oldValue, CoreObjectEventArgs coreArgs)
            : base(hmiObject, coreArgs)
        {
            // Both values are captured once and never change, so event args created later report
            // the state at construction.
            this.s_PropertyName = propertyName;
            this.s_OldValue = oldValue;
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        public object OldValue
        {
            // Returns the value captured at construction, not the object's current value.
            get
            {
                return this.s_OldValue;
            }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName
        {
            get
            {
                return this.s_PropertyName;
            }
        }

        /// <summary>
        /// Creates the EventArgs for an ObjectChanged event.
        /// </summary>
        /// <returns>The created EventArgs</returns>
        protected override HmiObjectEventArgs DoCreateEventArgs()
        {
            // CoreArgs is null when the three-argument constructor was used, so the created args
            // may carry no core event data.
            return new Base.ObjectChangedEventArgs(this.InstanceProxy, this.s_PropertyName, this.s_OldValue, this.CoreArgs);
        }
    }
}
