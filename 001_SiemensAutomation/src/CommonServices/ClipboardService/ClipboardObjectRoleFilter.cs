/*
 * Bit-flag tests on ClipboardObjectRoles. An instance holds a role set to compare against, and
 * each static predicate tests one fixed flag, which suits predicate-style filtering.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	[PublicUse]
	public class ClipboardObjectRoleFilter
	{
		private ClipboardObjectRoles m_Roles;

		public ClipboardObjectRoles Roles
		{
			get { return m_Roles; }
			set { m_Roles = value; }
		}

		public ClipboardObjectRoleFilter(ClipboardObjectRoles roles)
		{
			m_Roles = roles;
		}

		public bool Match(ClipboardObjectRoles roles)
		{
			// Every bit of m_Roles must be in roles. For example, Selected|View matches
			// Selected|View|Extended but not Selected alone, and an empty m_Roles matches
			// everything.
			return (m_Roles & roles) == m_Roles;
		}

		public bool MatchAny(ClipboardObjectRoles roles)
		{
			// Any shared bit is enough, so an empty m_Roles matches nothing.
			return ((m_Roles & roles) != 0);
		}

		public static bool MatchAll(ClipboardObjectRoles roles)
		{
			return true;
		}

		/// <summary>
		/// Same all-bits test as Match, but for one fixed flag; the three methods below repeat it
		/// for their own flags.
		/// </summary>
		public static bool MatchSelected(ClipboardObjectRoles roles)
		{
			return ((((int)ClipboardObjectRoles.SelectedObject) & ((int)roles)) ==
					(int)ClipboardObjectRoles.SelectedObject);
		}

		public static bool MatchExtended(ClipboardObjectRoles roles)
		{
			return ((((int)ClipboardObjectRoles.ExtendedObject) & ((int)roles)) ==
					(int)ClipboardObjectRoles.ExtendedObject);
		}

		public static bool MatchView(ClipboardObjectRoles roles)
		{
			return ((((int)ClipboardObjectRoles.ViewObject) & ((int)roles)) ==
					(int)ClipboardObjectRoles.ViewObject);
		}

		public static bool MatchViewParent(ClipboardObjectRoles roles)
		{
			return ((((int)ClipboardObjectRoles.ViewSpecificParent) & ((int)roles)) ==
					(int)ClipboardObjectRoles.ViewSpecificParent);
		}

	}
}
