/*
 * Declares attach, post-attach, pre-detach and detach steps against an IContext.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ILoadable
	{
		bool Attach(IContext context);
		void PostAttach();
		PreDetachResult PreDetach(bool canCloseQuery);
		void Detach();
	}
}
