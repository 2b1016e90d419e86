using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing.Wrappers
{
    /// <summary>
    /// Wrapper to determine whether an object supports the <c>IServiceProvider</c>
    /// contract or not.
    /// </summary>
    [AllowConflicts]
    [Private]
    internal static class ServiceProvider
    {
        /// <summary>
        /// Never returns null; an object that is not a service provider yields a provider that
        /// finds nothing.
        /// </summary>
        [NotNull]
        [SuppressMessage("Microsoft.Contracts", "NotNullChecked", Justification = "Reviewed")]
        public static IServiceProvider For(object possibleServiceProvider)
        {
            return (possibleServiceProvider as IServiceProvider) ?? s_Null;
        }

        private readonly static IServiceProvider s_Null = new Null();

        /// <summary>
        /// Null implementation of the <c>IServiceProvider</c> interface.
        /// </summary>
        sealed class Null : IServiceProvider
        {
            /// <summary>
            /// Every request returns null, so callers must already handle a service not found.
            /// </summary>
            public object GetService(Type serviceType)
            {
                return null;
            }
        }
    }
}
