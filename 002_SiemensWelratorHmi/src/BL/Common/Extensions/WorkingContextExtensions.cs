using System;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.Extensions
{
    public static class WorkingContextExtensions
    {
        #region Members

        private const string CompilationServiceDlcId = "Siemens.Automation.DomainServices.CompileLoadTypeService";

        #endregion

        #region Methods
        /// <summary>
        /// Gets a reference of the CompileLoadTypeService.
        /// </summary>
        /// <param name="workingContext">Working context of the framework.</param>
        /// <returns>Reference of the compile load type service </returns>
        public static ICompileLoadTypeService GetCompileLoadTypeService(this IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // Throws instead of returning null, so callers can use the result without checking it.
            var compilationService = workingContext.DlcManager.Load(CompilationServiceDlcId) as ICompileLoadTypeService;
            if (compilationService == null)
            {
                throw new InvalidOperationException("Failed to load DLC of type ICompileLoadTypeService");
            }

            return compilationService;
        }

        /// <summary>
        /// Determines if the persitence is set to read only by checking the core persistence property
        /// </summary>
        /// <param name="workingContext">A framework working context.</param>
        /// <returns>True if the persistence is set to read only</returns>
        public static bool IsPersistenceReadOnly(this IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            ICorePersistence corePersistence = ServiceProviderHelper.AccessService<ICorePersistence>(workingContext);

            // No persistence service counts as writable.
            return corePersistence != null && corePersistence.IsReadOnly;
        }
        #endregion
    }
}
