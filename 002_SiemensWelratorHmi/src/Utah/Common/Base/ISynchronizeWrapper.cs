/*
 * Exposes the underlying ISynchronizeInvoke object that performs cross-thread invocation.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ISynchronizeWrapper
	{
		ISynchronizeInvoke SynchronizerCore { get; }
	}
}
