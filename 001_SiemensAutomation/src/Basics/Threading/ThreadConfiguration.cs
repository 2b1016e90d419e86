using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// Represents the configuration of a thread.
    /// This configuration is passed to the thread's run method and decribes how to setup a thread.
    /// </summary>
	[PublicUse]
    public struct ThreadConfiguration : IEquatable<ThreadConfiguration>
	{
        /// <summary>
        /// The name of the thread.
        /// </summary>
		public string Name { get; set; }

        /// <summary>
        /// The name of the scope of the thread's working context.
        /// </summary>
        public string WorkingContextScope { get; set; }

        /// <summary>
        /// If set to true, automatically loads all DLC components for the given scope.
        /// </summary>
        public bool CallAutoLoadDlcs { get; set; }

        /// <summary>
        /// This delegate is invoked during the thread's setup phase.
        /// </summary>
        public Action<IWorkingContext> Setup { get; set; }

        /// <summary>
        /// This delegate is invoked during the thread's run phase.
        /// </summary>
        public Action<IWorkingContext> Run { get; set; }

        /// <summary>
        /// This delegate is invoked during the thread's shutdown phase.
        /// </summary>
        public Action<IWorkingContext> Shutdown { get; set; }

		/// <summary>
		/// Delegates compare by target and method, so two separately built lambdas with the same
		/// body are usually not equal.
		/// </summary>
		public bool Equals(ThreadConfiguration other)
		{
			// Names are compared ordinally and case-sensitively; two null names count as equal.
			return Name == other.Name
				&& WorkingContextScope == other.WorkingContextScope
				&& CallAutoLoadDlcs == other.CallAutoLoadDlcs
				&& Setup == other.Setup
				&& Run == other.Run
				&& Shutdown == other.Shutdown;
		}
    }
}
