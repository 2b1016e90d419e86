namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Collections.Generic;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// A type of the objects in a transport container, with the roles in which they occur there.
    /// </summary>
    [Private]
    internal sealed class ClipboardTypeDescriptor : IClipboardTypeDescriptor
    {
        private readonly string m_Type;
        private readonly List<ClipboardObjectRoles> m_InstanceRoles = new List<ClipboardObjectRoles>();

        internal ClipboardTypeDescriptor(string type)
        {
            m_Type = type;
        }

        /// <summary>
        /// Counts one more instance of the type in the given roles.
        /// </summary>
        internal void AddInstance(ClipboardObjectRoles roles)
        {
            m_InstanceRoles.Add(roles);
        }

        /// <summary>
        /// The type name as the objects gave it.
        /// </summary>
        public string Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// All roles in which instances of the type occur.
        /// </summary>
        public ClipboardObjectRoles DescriptorUse
        {
            get
            {
                ClipboardObjectRoles use = ClipboardObjectRoles.None;
                foreach (ClipboardObjectRoles roles in m_InstanceRoles)
                {
                    use |= roles;
                }
                return use;
            }
        }

        /// <summary>
        /// The number of instances that have any of the given roles.
        /// </summary>
        public int GetInstanceCount(ClipboardObjectRoles roles)
        {
            int count = 0;
            foreach (ClipboardObjectRoles instanceRoles in m_InstanceRoles)
            {
                if ((instanceRoles & roles) != 0)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
