using System;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// This class dispatches a command to its responsible command handler
	/// </summary>
    public abstract class CommandDispatcherDlc : CommandDispatcher, IDlc, IServiceProvider
	{
		#region Fields
		//================================================================================
		private bool					m_IsDetached = false;
		/// <summary>
		/// Created on first use and kept for the lifetime of this instance. A clone gets its own
		/// array through CloneInstance and its own Attach.
		/// </summary>
		private BaseCommandHandler[]	m_CommandHandlers = null;


		#endregion


		#region Abstract functions
		//================================================================================
		/// <summary>
		/// Creates the command handlers.
		/// </summary>
		protected abstract BaseCommandHandler[] CreateCommandHandlers();
        /// <summary>
        /// Receives this instance as source. Must return a new, not yet attached dispatcher.
        /// Returning null makes IDlc.Clone throw InvalidOperationException.
        /// </summary>
        protected abstract CommandDispatcherDlc CloneInstance(CommandDispatcherDlc source);

		#endregion


		#region Functions
		//================================================================================
		/// <summary>
		/// Gets the command handlers.
		/// </summary>
		/// <value>The command handlers.</value>
		/// <exception cref="System.InvalidOperationException"/>
		protected BaseCommandHandler[] GetCommandHandlers()
		{
			// If CreateCommandHandlers returns null, this throws and nothing is cached, so the
			// next call asks CreateCommandHandlers again.
			if ( m_CommandHandlers == null )
			{
				m_CommandHandlers = CreateCommandHandlers();
				if ( m_CommandHandlers == null )
				{
					throw new InvalidOperationException( "No command handlers" );
				}

			}

			return m_CommandHandlers;
		}

		#endregion


		#region IDlc Members
		//================================================================================
		/// <summary>
		/// Prepares the DLC so that it works correctly at runtime.
		/// </summary>
		/// <param name="workingContext">Instance of IWorkingContext as an interface providing additional system services to this object.</param>
		/// <exception cref="System.SystemException">In each of the following cases a ComponentException is thrown.
		/// 1. the DLC has already been detached.
		/// 2. the workingContext parameter is a null reference.</exception>
		/// <returns>True if the action was successful otherwise false.</returns>
		bool IDlc.Attach( IWorkingContext workingContext )
		{
            // Order: detach check, then argument check, then handler registration. On this path
            // CreateCommandHandlers runs before WorkingContext is assigned.
            this.CheckForDetach("IDlc.Attach");

			if ( workingContext == null )
			{
                throw new ArgumentNullException("workingContext");
			}

            this.SetCommandHandlers(this.GetCommandHandlers());
            this.WorkingContext = workingContext;

            // Always returns true. Failure is reported only through exceptions.
            return true;
		}

        /// <version>1.0.0</version>
        PreDetachResults IDlc.CanUnload
        {
            get 
            { 
                // This dispatcher never vetoes unloading.
                return PreDetachResults.CanClose ;
            }
        }

		/// <returns>Full class name as a <see cref="System.String"/>'.</returns>
		/// <version>1.0.0</version>
		string IDlc.ClassName
		{
			get
			{
				return GetType().FullName;
			}
		}

		/// <summary>
		/// Creates a copy of this outstance. The clone methods gets the IWorkingContext as an argument.
		/// </summary>
		/// <param name="workingContext">The IWorkingContext.</param>
		/// <exception cref="System.SystemException">In each of the following cases a System.SystemException is thrown.
		/// 1. the DLC has already been detached.
		/// 2. the workingContext parameter is a null reference.</exception>
		/// <returns>The new clone of IDlc or a null reference if failed.</returns>
		IDlc IDlc.Clone( IWorkingContext workingContext )
		{
			CheckForDetach( "IDlc.Clone" );

			if ( workingContext == null )
			{
                throw new ArgumentNullException("workingContext");
			}

            // The clone is attached to the working context passed in here, not to this instance's
            // context.
            CommandDispatcherDlc	dlc = CloneInstance(this);
		
			if ( dlc == null )
			{
				throw new InvalidOperationException( string.Format( "Cannot create new instance of the type: '{0}'", this.GetType().FullName ) );
			}

			// As implemented here, Attach returns true or throws. The null branch therefore only
			// matters if Attach is reimplemented.
			if ( !((IDlc)dlc).Attach( workingContext ) )
			{
				dlc = null;
			}	

			return dlc;
		}

		/// <summary>
		/// Detaches the DLC from unmanaged resources.
		/// </summary>
		/// <exception cref="System.SystemException">The DLC has already been detached.</exception>
		void IDlc.Detach()
		{
			CheckForDetach( "IDlc.Detach" );

			// Detaching is one-way. Afterwards Attach, Clone, Detach, PostAttach and PreDetach all
			// throw ObjectDisposedException.
			this.m_IsDetached = true;
		}

		/// <summary>
		/// Performs any post-Attach initialization that might be required by the DLC.
		/// </summary>
		/// <exception cref="System.SystemException">The DLC has already been detached.</exception>
		void IDlc.PostAttach()
		{
			CheckForDetach( "IDlc.PostAttach" );
		}

		/// <summary>
		/// Performs any final clean-up procedures that might be required by the DLC before it is detached. 
		/// </summary>
		/// <exception cref="System.SystemException">The DLC has already been detached.</exception>
		void IDlc.PreDetach()
		{
			CheckForDetach( "IDlc.PreDetach" );
		}

		#endregion


		#region IServiceProvider Members
		//================================================================================
		/// <summary>
		/// This method is required for ServiceStack to find correct command target for commands.
		/// </summary>
		/// <param name="serviceType">The type of service needed.</param>
		/// <returns>CommandDispatcher class instance.</returns>
		object IServiceProvider.GetService( Type serviceType )
		{
			// Only ICommandTarget is served, and the dispatcher itself is returned for it. Every
			// other service type yields null.
			if ( typeof( ICommandTarget ) == serviceType )
			{
				return this;
			}

			return null;
		}

		#endregion


		#region Helper methods
		//================================================================================
		/// <summary>
		/// Tests if DLC has been detached.
		/// Throws an exception if it has been detached.
		/// </summary>
		/// <param name="methodName">Name of the method containg the test.</param>
		private void CheckForDetach( string methodName )
		{
			if ( m_IsDetached )
			{
				// The reported object name is the same fixed text for every derived dispatcher
				// type.
				throw new ObjectDisposedException( "HmiLibraryService", "Method '" + methodName + "'." );
			}
		}


		#endregion
	}
}
