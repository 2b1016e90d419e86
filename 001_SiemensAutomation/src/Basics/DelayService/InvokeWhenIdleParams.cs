using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DelayService
{
	/// <summary>
	/// Class which contains the parameters for the delay service. Used to request a procces to be called via the delay service.
	/// </summary>
	[PublicUse]
	public sealed class InvokeWhenIdleParams
	{
	    readonly Action m_Action;
	    /// <summary>
	    /// Defaults to an empty list so JobIds is never null.
	    /// </summary>
	    readonly ReadOnlyCollection<int> m_JobIds = new ReadOnlyCollection<int>(new int[0]);

	    /// <summary>
	    /// Constructor
	    /// </summary>
	    /// <param name="action"></param>
	    /// <param name="jobIds"></param>
	    public InvokeWhenIdleParams(Action action, int[] jobIds = null)
		{
			m_Action = action;
            if (jobIds != null)
            {
                // The caller's array is wrapped, not copied, so later changes to it are visible.
                m_JobIds = new ReadOnlyCollection<int>(jobIds);
            }
		}

	    /// <summary>
		/// The interval to wait.
		/// </summary>
		public TimeSpan DelayInterval { get; set; }

		/// <summary>
		/// The action, which is called after the interval has passed.
		/// </summary>
		public Action Action
		{
			get { return m_Action; }
		}

		/// <summary>
		/// An optional list of job ids, which are checked.
		/// </summary>
		public IReadOnlyList<int> JobIds
		{
            // Returns a fresh array copy on each call, unlike the generic variant below, which
            // returns the wrapper itself.
            get { return m_JobIds.ToArray(); }
		}
	}

    /// <summary>
    /// Class which contains the parameters for the delay service. Used to request a procces to be called via the delay service.
    /// </summary>
    [PublicUse]
    public sealed class InvokeWhenIdleParams<TT>
    {
        readonly Action<TT> m_Action;
        readonly TT m_Data;
        readonly ReadOnlyCollection<int> m_JobIds = new ReadOnlyCollection<int>(new int[0]);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action"></param>
        /// <param name="data"></param>
        /// <param name="jobIds"></param>
        public InvokeWhenIdleParams(Action<TT> action, TT data, int[] jobIds = null)
        {
            m_Action = action;
            m_Data = data;
            if (jobIds != null)
            {
                m_JobIds = new ReadOnlyCollection<int>(jobIds);
            }
        }

        /// <summary>
        /// The interval to wait.
        /// </summary>
        public TimeSpan DelayInterval { get; set; }

        /// <summary>
        /// The action, which is called after the interval has passed.
        /// </summary>
        public Action<TT> Action
        {
            get { return m_Action; }
        }

        /// <summary>
        /// The argument for the action.
        /// </summary>
        public TT Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// An optional list of job ids, which are checked.
        /// </summary>
        public IReadOnlyList<int> JobIds
        {
            // Returns the wrapper directly, so it reflects later changes to the caller's array.
            get { return m_JobIds; }
        }
    }
}
