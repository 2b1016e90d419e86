// Stand-in part of the host object model (Siemens.Automation.ObjectFrame): closing textual references. When an
// object is created whose name a textual reference of its type (or a base type) in the same store carries, every
// object that holds the reference, in an attribute or a link, is asked through its IRelinkTextualReferenceHook
// business logic and then holds the new object instead; the ICloseTextualReferenceHook hooks are called, and the
// textual reference is deleted.
using System.Linq;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreContext
    {
        internal void CloseTextualReferences(CoreObject created)
        {
            var name = created.IsTRef ? null : created.Attributes.Get("Name") as string;
            if (name == null) { return; }
            foreach (CoreObject tref in m_objects.Values.Where(o => o.IsTRef && !o.IsDeleted && created.IsTypeOf(o.GetObjectType()) && name == o.Attributes.Get("Name") as string).ToArray())
            {
                foreach (CoreObject holder in m_objects.Values.Where(o => o != tref && !o.IsDeleted).ToArray()) { holder.Relink(tref, created); }
                foreach (ICloseTextualReferenceHook hook in tref.Hooks<ICloseTextualReferenceHook>()) { hook.OnCloseTextualReference(tref, created); }
                tref.Delete();
            }
        }
    }

    public partial class CoreObject
    {
        /// <summary>Lets this object hold the closing object where it holds the textual reference, unless its business logic refuses.</summary>
        internal void Relink(CoreObject tref, CoreObject closing)
        {
            foreach (string attribute in Attributes.Names.Where(n => Attributes.Get(n) == tref).ToArray())
            {
                // Open sets keep their values under "<set>.<name>", the others under the name.
                var set = m_type.AttributeSets.Cast<AttributeSetInfo>().FirstOrDefault(s => s.IsOpen ? attribute.StartsWith(s.FullName + ".") : s.AttributeNames.Contains(attribute));
                if (MayRelink(tref, closing, MetaSystem.RelationIdOf(m_type.FullName + "." + attribute))) { Attributes.Set(set == null ? null : set.FullName, attribute, closing); }
            }
            foreach (var links in m_links.Where(l => l.Value.Contains(tref)).ToArray())
            {
                if (MayRelink(tref, closing, MetaSystem.RelationIdOf(m_type.FullName + "." + links.Key))) { links.Value[links.Value.IndexOf(tref)] = closing; }
            }
        }

        private bool MayRelink(CoreObject tref, CoreObject closing, RelationId relationId)
        {
            return Hooks<IRelinkTextualReferenceHook>().All(hook => hook.OnRelinkTextualReference(tref, closing, this, relationId));
        }
    }
}
