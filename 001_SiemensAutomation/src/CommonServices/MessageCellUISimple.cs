namespace Siemens.Automation.CommonServices
{
    using System;

    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;


    /// <summary>
    /// The MessageCellUISimple class provides a UI object that can be used to
    /// call methods in simple UI classes from within a message box.
    /// </summary>
    /// <hidden/>
    [PrivateAttribute]
    public class MessageCellUISimple : MessageCellUI, IMessageCellUISimple
    {
        private readonly string m_AssemblyName;
        private readonly string m_TypeName;

        /// <summary>
        /// Contains the assembly name of a dialog client control.
        /// </summary>
        string IMessageCellUISimple.AssemblyName { get { return m_AssemblyName; } }

        /// <summary>
        /// Contains the type name of a dialog client control.
        /// </summary>
        string IMessageCellUISimple.TypeName { get { return m_TypeName; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataContainer">Contains an arbitrary data object which is passed as a
        /// constructor argument to the instantiated simple dialog client control.
        /// Not null.</param>
        /// <param name="assemblyName">
        /// Contains the assembly name of the dialog client to be instantiated. It must
        /// be in the runtime directory (or a subdirectory) of the current application domain. Not null or empty.
        /// </param>
        /// <param name="typeName">
        /// Contains the type name of the dialog client to be instantiated. Not null or empty.
        /// </param>
        public MessageCellUISimple(object dataContainer, string assemblyName, string typeName)
            : base(dataContainer)
        {
            // This check runs after the base constructor has already received the container, so
            // the base sees a null before this throws.
            if (dataContainer == null)
            {
                throw new ArgumentNullException("dataContainer");
            }
            // Empty names are rejected as well, but they are still reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(assemblyName))
            {
                throw new ArgumentNullException("assemblyName");
            }
            if (string.IsNullOrEmpty(typeName))
            {
                throw new ArgumentNullException("typeName");
            }
            m_AssemblyName = assemblyName;
            m_TypeName = typeName;
        }
    }
}
