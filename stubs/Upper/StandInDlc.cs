// Not a host type: the DLC plumbing that the host DLC stand-ins of stubs/Upper share. A stand-in DLC keeps
// the working context it is attached to until it is detached, can always be closed and is never cloned.
using System;
using Siemens.Automation.Basics;

namespace Siemens.Stubs.Upper
{
    public abstract class StandInDlc : IDlc
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.CanClose; } }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return null; }
    }
}
