/*
 * Filters clipboard type descriptors by a dotted type name and a role set. A descriptor passes
 * when its type equals the name or lies below it, and it also shares at least one role bit.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	[PublicUse]
	public class ClipboardTypeDescriptorFilter
	{
		private string m_Type;
		private ClipboardObjectRoles m_DescriptorUses;

		public string Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public ClipboardObjectRoles TypeUse
		{
			get { return m_DescriptorUses; }
			set { m_DescriptorUses = value; }
		}

		public ClipboardTypeDescriptorFilter(string type, ClipboardObjectRoles descriptorUses)
		{
			m_Type = type;
			m_DescriptorUses = descriptorUses;
		}

		public bool Match(IClipboardTypeDescriptor typeDescriptor)
		{
			if (typeDescriptor == null)
			{
				return false;
			}

			// exact type match
			if (m_Type.Length == typeDescriptor.Type.Length)
			{
				// Equal lengths plus a matching prefix mean the two names are in effect equal.
				return typeDescriptor.Type.StartsWith(m_Type) && ((m_DescriptorUses & typeDescriptor.DescriptorUse) != 0);
			}

			// The added dot keeps siblings out: "A.B" accepts "A.B.C" but not "A.BC".
			return (typeDescriptor.Type.StartsWith(m_Type + ".") && ((m_DescriptorUses & typeDescriptor.DescriptorUse) != 0));
		}
	}
}
