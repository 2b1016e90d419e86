using System;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    /// <summary>
    /// Defines extension methods for general usage
    /// </summary>
    public static class GeneralExtensions
    {
        /// <summary>
        /// Shared by all callers; SetFactory changes the behaviour for the whole process.
        /// </summary>
        private static readonly ExtensionFactoryProvider s_FactoryProvider;
        #region --- Constructor ---

        static GeneralExtensions()
        {
            s_FactoryProvider = new ExtensionFactoryProvider();
        }
        #endregion

        /// <summary>
        /// Returns an extension object to access utility objects.
        /// </summary>
        /// <param name="obj">The object to return the extension for.</param>
        /// <returns>An <see cref="IGeneralExtension"/> interface.</returns>
        public static IGeneralExtension GeneralExtension(this object obj)
        {
            return s_FactoryProvider.GeneralExtensionFactory(obj);
        }

        /// <summary>
        /// Sets a factory method to return an extension interface. Pass 'null' to revert to the default implementation.
        /// </summary>
        /// <param name="factory">The factory method to return the extension for.</param>
        internal static void SetFactory(Func<object, IGeneralExtension> factory)
        {
            s_FactoryProvider.GeneralExtensionFactory = factory;
        }
    }
}
