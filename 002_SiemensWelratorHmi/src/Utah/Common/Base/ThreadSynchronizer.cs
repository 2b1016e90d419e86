/*
 * Wraps an ISynchronizeInvoke so that calls can be marshalled to its thread and then waited on
 * while the caller keeps pumping Windows messages, with an optional timeout and cancel callback.
 * Invoke runs the delegate directly when no marshalling is needed. Otherwise it asks the cancel
 * handler once, starts the call through the begin path and waits in the end path until the call
 * completes, is canceled or times out. The start tick and the job id are instance fields shared by
 * all calls, so overlapping calls on one instance all measure time from the latest begin.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;
	
	using Siemens.Automation.Basics.Synchronizer;
	
	public class ThreadSynchronizer : IThreadSynchronizer, ISynchronizeInvoke, ISynchronizeWrapper
	{
		private ISynchronizeInvoke synchronizer;
		private int timeout;
		private int sleepInterval;

        private int m_UseJobID;

        /// <summary>
        /// Tick count taken at the latest DoBeginInvoke; DoEndInvoke measures the elapsed
        /// milliseconds from it.
        /// </summary>
        long startTime;
		
		CancelEventHandler cancelEventHandler;
		
		public ThreadSynchronizer(ISynchronizeInvoke synchronizer, int timeout, CancelEventHandler cancelEventHandler)
		{
			this.synchronizer = synchronizer;
			this.timeout = timeout;
			this.cancelEventHandler = cancelEventHandler;

            m_UseJobID = 0;
		}
		
		public bool InvokeRequired 
		{
			get
			{
				return synchronizer != null && synchronizer.InvokeRequired;
			}
		}
		
		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			return DoBeginInvoke(method, args);
		}
		
		public object EndInvoke(IAsyncResult result)
		{
			return DoEndInvoke(result);
		}
		
		public object Invoke(Delegate method, object[] args)
		{
			return DoInvoke(method, args);
		}
		
		public ISynchronizeInvoke SynchronizerCore 
		{
			get
			{
				return synchronizer;
			}
		}
		
		public int Timeout 
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}
		
		public int SleepInterval
		{
			get
			{
				return sleepInterval;
			}
			set
			{
				sleepInterval = value;
			}
		}
		
		public CancelEventHandler CancelEventHandler
		{
			get
			{
				return cancelEventHandler;
			}
			set
			{
				cancelEventHandler = value;
			}
		}

        public int CreateJobID()
        {
            ISynchronizer sync =  synchronizer as ISynchronizer;
            if (sync == null)
                return 0;

            return sync.CreateJobId();
        }

        public void UseJobID(int Id)
        {
            m_UseJobID = Id;
        }
		private IAsyncResult DoBeginInvoke(Delegate method, object[] args)
		{
			if (method == null)
			{
				throw new ArgumentNullException("method");
			}

			startTime = Environment.TickCount; 
			

            // A positive id set through UseJobID sends the call through the job-based interface;
            // zero or a negative id uses the plain BeginInvoke.
            if (0 < m_UseJobID)
            {
                return (synchronizer as IJobbasedSynchronizeInvoke).BeginInvoke(method, args, m_UseJobID);
            }
            else
            {
                return synchronizer.BeginInvoke(method, args);
            }
		}
	
		private object DoEndInvoke(IAsyncResult result)
		{
			object ret = null;
			//- Sleeping Mode
			if ( sleepInterval == 0 )
			{
				if ( cancelEventHandler == null && timeout == 0)
				{
					sleepInterval = -1; //- Sleep forever
				}
				else
				{
					sleepInterval = 100;
				}
			}

			while( !result.IsCompleted ) 
			{
				Application.DoEvents();
				// A false result means the interval ran out before completion; each such tick
				// gives the cancel handler a chance and then checks the timeout.
				if ( !result.AsyncWaitHandle.WaitOne(sleepInterval, false) )
				{
					if( cancelEventHandler != null )
					{
						CancelEventArgs e = new CancelEventArgs();
						try
						{
							cancelEventHandler(this, e); 
						}
						finally
						{
							// The cancel request is honoured even when the handler throws, and the
							// exception still propagates afterwards.
							if ( e.Cancel )
							{
								ICancelableAsyncResult cancelResult = result as ICancelableAsyncResult;
								if ( cancelResult != null )
								{
									cancelResult.Cancel();
								}
								ret = ThreadSynchronizerErrors.Canceled;
							}
						}
						if ( ret != null )
						{
							break;
						}
					}
					
					long nowTime = Environment.TickCount;
					// The timeout is in milliseconds and only applies when positive: with a
					// timeout of 5000 and a start tick of 1000, the first poll after tick 6000
					// ends with the Timeout error.
					if ( 0 < timeout && timeout < (nowTime - startTime) )
					{
						ret = ThreadSynchronizerErrors.Timeout;
						break;
					}
				}
				else
				{
					break;
				}
			}
			// A canceled or timed-out call returns the error value and never reaches EndInvoke on
			// the wrapped synchronizer.
			if( ret == null && result.IsCompleted )
			{
			    if (0 < m_UseJobID)
			    {
			        return (synchronizer as IJobbasedSynchronizeInvoke).EndInvoke(result);
			    }
			    ret = synchronizer.EndInvoke(result);
			}
            return ret;
		}

        private object DoInvoke(Delegate method, object[] args)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            object ret = null;
            // When the caller is already on the synchronizer's thread, the delegate runs inline
            // without the cancel handler or the timeout.
            if (synchronizer.InvokeRequired)
            {
                if (cancelEventHandler != null)
                {
                    CancelEventArgs e = new CancelEventArgs();
                    cancelEventHandler(this, e);
                    if (e.Cancel)
                    {
                        return ThreadSynchronizerErrors.Canceled;
                    }
                }

                IAsyncResult asyncResult = DoBeginInvoke(method, args);
                ret = DoEndInvoke(asyncResult);
            }
            else
            {
                ret = method.DynamicInvoke(args);
            }
            return ret;
        }
    }
}
