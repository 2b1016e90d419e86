// Stand-in for the host object model's clipboard support (Siemens.Automation.ObjectFrame): a core object renders
// itself into the clipboard's independent format as its id (<CoreObject Id=".." />, type = its type's full name),
// and the object resolver named with it finds the object again by that id in the store of the working context
// that reads the clipboard.
using System;
using System.Globalization;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject : IClipboardFormattable
    {
        string IClipboardFormattable.ObjectResolver { get { return typeof(CoreObjectResolver).AssemblyQualifiedName; } }

        string IClipboardFormattable.Type { get { return m_type.FullName; } }

        void IClipboardFormattable.Render(XmlWriter objectDescription)
        {
            objectDescription.WriteStartElement("CoreObject");
            objectDescription.WriteAttributeString("Id", Id.Value.ToString(CultureInfo.InvariantCulture));
            objectDescription.WriteEndElement();
        }
    }

    /// <summary>Finds a rendered core object by its id in the store of a working context.</summary>
    public sealed class CoreObjectResolver : IObjectResolver
    {
        public object ResolveObject(IWorkingContext workingContext, XmlReader objectDescription, IClipboardTypeDescriptor clipboardType)
        {
            if (workingContext == null || objectDescription == null) { return null; }
            string id = objectDescription.GetAttribute("Id");
            var store = workingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext", false) as ICoreContext;
            return store == null || id == null ? null : store.LookupInstance(new ObjectId(long.Parse(id, CultureInfo.InvariantCulture)));
        }

        public object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType)
        {
            return sourceObject as ICoreObject;
        }
    }
}
