/*
 * Exposes the two events raised when the system starts suspending and when it resumes.
 */
namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.PowerManagement
{
    using System;

    [ComponentContracts.PrivateAttribute]
    public interface IHibernateService
    {
        event EventHandler InternalHibernateStartEvent;

        event EventHandler InternalHibernateResumeEvent;
    }
}
