/*
 * Describes one named reference of an HMI object, reached through IFieldValueAccess: copy mode,
 * forced copy, replaceability, read-only state and reusability, with per-object array and
 * per-index reusability checks.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IReferenceInfo : IFieldValueAccess
	{
		#region Properties

		string Name { get; }
		
		bool IsArray(IHmiObject o);

		bool SkipWhenComparing();

		CopyModes CopyMode { get; }

		bool ForceCopy { get; }

		bool UserReplace { get; }

		bool Replaceable { get; }

		bool IsReadOnly { get; }

		ReusableTypes IsReusableReference { get; }

		#endregion

		#region Methods
		
		bool IsReusable(IHmiObject o, int index);

		#endregion
	}
}
