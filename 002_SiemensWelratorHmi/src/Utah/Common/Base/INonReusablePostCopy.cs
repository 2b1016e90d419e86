/*
 * Callback that receives target and source handles, the target object and the relation for a
 * non-reusable copy.
 */
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface INonReusablePostCopy
	{
		void NonReusableHasBeenCopied(HmiObjectHandle targetHandle, HmiObjectHandle sourceHandle, IHmiObject target,
		                              IRelationInfo relation);
	}
}
