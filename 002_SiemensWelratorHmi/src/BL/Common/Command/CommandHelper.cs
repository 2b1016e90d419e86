using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.Command
{
    public static class CommandHelper
    {
        #region Public properties, fields and constructors

        public const string s_CommandProcessorId = "Siemens.Automation.CommonServices.CommandProcessor";

        /// <summary>
        /// Returns the single object given in the command's <see cref="ICommand.CommandObjects">ICommand.CommandObjects</see> or <c>null</c> if there is not a single command argument.
        /// </summary>
        /// <typeparam name="T">Type to be returned. If the single command object does not match this type it will use ServiceProvider to query a T interface.</typeparam>
        /// <param name="command">The command.</param>
        /// <returns>
        /// The single command argument or <c>null</c>
        /// </returns>
        public static T GetSingleCommandObject<T>(this ICommand command) where T: class
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            T result = null;
            object obj = null;
            // Zero, several or a null collection of command objects all give null.
            if (command.CommandObjects != null && command.CommandObjects.Count == 1)
            {
                obj = command.CommandObjects[0];
            }

            if (obj != null)
            {
                result = obj as T;
                if (result == null)
                {
                    // Used when the object is not a T directly, so wrapped objects can supply T as
                    // a service.
                    result = ServiceProviderHelper.AccessService<T>(obj);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns whether the persistence is read only or null.
        /// </summary>
        /// <returns></returns>
        public static bool IsPersistenceReadOnly(this ICommand command)
        {
            var persistence = GetPersistence(command);
            // A context or persistence that cannot be resolved counts as read-only, so callers
            // treat the command as not editable.
            return persistence == null || persistence.IsReadOnly;
        }

        /// <summary>
        /// Attempts to resolve the Persistence.
        /// </summary>
        /// <param name="workingContext"></param>
        /// <returns>Persistence or null</returns>
        private static ICorePersistence GetPersistence(ICommand workingContext)
        {
            // Any null along the chain gives null instead of throwing.
            var context = workingContext?.WorkingContext?.DlcManager?.Load("Siemens.Automation.ObjectFrame.CoreContext") as ICoreContext;
            return context?.Persistence;
        }
        #endregion
    }
}
