/*
 * Flags naming affected change categories; All (3) combines Property (1) and Es2Rt (2).
 */
using System;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Eventing
{
	[Flags]
	public enum AffectedCategories
	{
		None = 0x0000,
		Property = 0x0001,
		Es2Rt = 0x0002,
		All = 0x0003,
		Es2RtNoFilter = 0x0006
	}
}
