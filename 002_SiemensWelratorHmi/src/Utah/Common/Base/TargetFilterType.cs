/*
 * Internal target-filter flag bits, with IsInitialized at 16 above four option bits, plus public
 * filter modes.
 */
using System;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	[Flags]
	internal enum TargetFilterFlags
	{
		IsInitialized		= 16,
		UseQuery			= 1,
		UseIterator			= 2,
		
		ChildIterator		= 4,
		DescendantIterator	= 8
	}


	public enum TargetFilterType
	{
		Auto,
		Child,
		NotStructured,
		Structured
	}
}
