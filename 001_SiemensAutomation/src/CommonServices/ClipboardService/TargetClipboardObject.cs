namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.IO;
    using System.Xml;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// An object read back from a transport container. Its real object is resolved on first access
    /// by the object resolver that the source object named.
    /// </summary>
    [Private]
    internal sealed class TargetClipboardObject : ITargetClipboardObject
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly string m_ObjectResolver;
        private readonly IClipboardTypeDescriptor m_TypeDescriptor;
        private readonly ITargetClipboardObject m_ViewSpecificParent;
        private readonly string m_Option;
        private readonly ClipboardObjectRoles m_Roles;
        private readonly int m_SourceHandle;
        private readonly string m_RawData;
        private object m_RealObject;
        private bool m_IsResolved;

        internal TargetClipboardObject(IWorkingContext workingContext, string objectResolver, IClipboardTypeDescriptor typeDescriptor,
            ITargetClipboardObject viewSpecificParent, string option, ClipboardObjectRoles roles, int sourceHandle, string rawData)
        {
            m_WorkingContext = workingContext;
            m_ObjectResolver = objectResolver;
            m_TypeDescriptor = typeDescriptor;
            m_ViewSpecificParent = viewSpecificParent;
            m_Option = option;
            m_Roles = roles;
            m_SourceHandle = sourceHandle;
            m_RawData = rawData;
        }

        /// <summary>
        /// The type of the object.
        /// </summary>
        public IClipboardTypeDescriptor TypeDescriptor
        {
            get { return m_TypeDescriptor; }
        }

        /// <summary>
        /// The parent in the copied view, or null.
        /// </summary>
        public ITargetClipboardObject ViewSpecificParent
        {
            get { return m_ViewSpecificParent; }
        }

        /// <summary>
        /// The option given when the object was added.
        /// </summary>
        public string Option
        {
            get { return m_Option; }
        }

        /// <summary>
        /// The roles of the object.
        /// </summary>
        public ClipboardObjectRoles Roles
        {
            get { return m_Roles; }
        }

        /// <summary>
        /// The object that the resolver restores from the description; null if there is no resolver
        /// or it finds none.
        /// </summary>
        public object RealObject
        {
            get
            {
                if (!m_IsResolved)
                {
                    m_IsResolved = true;
                    m_RealObject = Resolve();
                }
                return m_RealObject;
            }
        }

        /// <summary>
        /// The id of the object within the transport container.
        /// </summary>
        public int SourceHandle
        {
            get { return m_SourceHandle; }
        }

        /// <summary>
        /// The description that the source object rendered.
        /// </summary>
        public string RawData
        {
            get { return m_RawData; }
        }

        private object Resolve()
        {
            IObjectResolver resolver = FindResolver();
            if (resolver == null || m_RawData == null)
            {
                return null;
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(m_RawData), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                reader.MoveToContent();
                return resolver.ResolveObject(m_WorkingContext, reader, m_TypeDescriptor);
            }
        }

        /// <summary>
        /// The resolver is a DLC of the working context, or else a type of that name.
        /// </summary>
        private IObjectResolver FindResolver()
        {
            if (string.IsNullOrEmpty(m_ObjectResolver))
            {
                return null;
            }
            if (m_WorkingContext != null)
            {
                IDlc dlc = m_WorkingContext.DlcManager.Load(m_ObjectResolver, false);
                if (dlc != null)
                {
                    return dlc as IObjectResolver ?? ServiceProviderHelper.AccessService<IObjectResolver>(dlc);
                }
            }
            Type type = Type.GetType(m_ObjectResolver, false);
            return type == null ? null : Activator.CreateInstance(type) as IObjectResolver;
        }
    }
}
