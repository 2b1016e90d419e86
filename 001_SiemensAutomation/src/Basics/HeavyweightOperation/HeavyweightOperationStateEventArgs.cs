using System;

namespace Siemens.Automation.Basics.HeavyweightOperation
{
	/// <summary>
	/// Arguments for the <see cref="HeavyweightOperationManager.OnStateChanged"/> event.
	/// </summary>
	///
	/// <threadsafety static="true" instance="false"/>
	///
	/// <threadsafetycomment>
	/// The class is not thread-safe.
	/// </threadsafetycomment>
	class HeavyweightOperationStateEventArgs: EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		///
		/// <param name="isHeavyweightOperationRunning">True if heavyweight operation is running. Otherwise false.
        /// </param>
		public HeavyweightOperationStateEventArgs( bool isHeavyweightOperationRunning)
		{
			// The value is fixed at construction and never changes.
			m_IsHeavyweightOperationRunning = isHeavyweightOperationRunning;
		}

		/// <summary>
		/// Gets if a heavyweight operation is running right now.
		/// <seealso cref="HeavyweightOperationManager.IsHeavyweightOperationRunning"/>
		/// </summary>
        public bool IsHeavyweightOperationRunning
		{
			get{ return m_IsHeavyweightOperationRunning;}
		}

		/// <summary>
		/// Because the field is readonly, one instance can be handed to several handlers without
		/// its value changing.
		/// </summary>
		private readonly bool m_IsHeavyweightOperationRunning;
	}
}
