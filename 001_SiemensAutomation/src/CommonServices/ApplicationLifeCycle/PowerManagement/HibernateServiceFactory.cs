/*
 * Holds the single process-wide hibernate listener: CreateAndInit builds it and runs its message
 * loop on the calling thread, blocking there, and Create hands out that instance, or null before
 * CreateAndInit has run.
 */
namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.PowerManagement
{
    using System;
    using System.Threading;

    [ComponentContracts.PrivateAttribute]
    public static class HibernateServiceFactory
    {
        private static HibernateService s_HibernateService;

        public static IHibernateService Create()
        {
            return s_HibernateService;
        }

        public static void CreateAndInit(AutoResetEvent autoResetEvent)
        {
            if (autoResetEvent == null)
            {
                throw new ArgumentNullException("autoResetEvent", "The parameter AutoResetEvent is null");
            }

            // A second call throws, even after the first loop has ended, because the field is
            // never reset.
            if (s_HibernateService != null)
            {
                throw new InvalidOperationException("It is not expeted that the  Service is already running.");
            }

                s_HibernateService = new HibernateService(autoResetEvent);
                s_HibernateService.StartListen();
           
        }
    }
}
