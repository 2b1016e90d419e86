namespace Siemens.Welrator.Hmi.Utah.Common.Base.Eventing
{
    using System;
    using Siemens.Automation.ObjectFrame.Events;

    /// <summary>
    /// Creator for the object renamed event args
    /// </summary>
    public class ObjectRenamedEventArgsCreator : HmiObjectEventArgsCreator
    {
        /// <summary>
        /// The old object name
        /// </summary>
        private readonly string s_OldName;

        /// <summary>
        /// Initializes an instance of the <see cref="ObjectRenamedEventArgsCreator" /> class.
        /// </summary>
        /// <param name="hmiObject">The object that has been renamed.</param>
        /// <param name="oldName">The old name.</param>
        public ObjectRenamedEventArgsCreator(HmiObject hmiObject, string oldName) :
            base(hmiObject)
        {
            // No core event args are passed to the base, so renamed events never carry them,
            // unlike changed events.
            this.s_OldName = oldName;
        }

        /// <summary>
        /// Gets the old name
        /// </summary>
        /// <value>
        /// The old name.
        /// </value>
        public string OldName { get { return this.s_OldName; } }

        /// <summary>
        /// Creates the EventArgs for an ObjectRenamed event.
        /// </summary>
        /// <returns>
        /// The created EventArgs
        /// </returns>
        protected override HmiObjectEventArgs DoCreateEventArgs()
        {
            // The old name is captured at construction, so it reflects the name before the rename.
            return new ObjectRenamedEventArgs(this.InstanceProxy, this.s_OldName);
        }
    }
}
