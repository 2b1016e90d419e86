using System;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Base class for command handlers.
    /// </summary>
    public abstract class BaseCommandHandler : ICommandTarget
    {
        #region Fields
        //================================================================================
        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Cached command processor. It is cleared whenever WorkingContext is assigned, so it is
        /// never taken from an earlier context.
        /// </summary>
        private ICommandProcessor m_CommandProcessor;

        #endregion

        #region Abstract functions
        //================================================================================
        /// <summary>
        /// Gets the command ID.
        /// </summary>
        /// <value>The command ID.</value>
        public abstract string CommandID { get; }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        protected abstract CommandResult DoExecute(ICommand command);

        #endregion

        #region Properties
        //================================================================================

        /// <summary>
        /// sets / returns the IWorkingContext
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
            // Dropping the cached processor makes the next CommandProcessor read look the service
            // up again in the new context.
            set { m_WorkingContext = value; m_CommandProcessor = null; }
        }

        /// <value>
        /// sets / returns the ICommandProcessor
        /// </value>
        /// <exception cref="System.InvalidOperationException"/>
        protected ICommandProcessor CommandProcessor
        {
            get
            {
                // The processor is looked up once per working context and then reused until
                // WorkingContext is assigned again.
                if (m_CommandProcessor == null)
                {
                    ICommandProcessor commandProcessor;
                    // The cast requires WorkingContext to implement IPlatformServiceContainer. If
                    // no context is set, this throws NullReferenceException. A context without
                    // that interface throws InvalidCastException.
                    commandProcessor = ((IPlatformServiceContainer)WorkingContext).GetService("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                    // A missing service, or one that is not an ICommandProcessor, ends here.
                    // Nothing is cached, so the next access tries the lookup again.
                    if (commandProcessor == null)
                    {
                        throw new InvalidOperationException("Cannot get the command prozessor!");
                    }
                    m_CommandProcessor = commandProcessor;
                }
                return m_CommandProcessor;
            }
        }

        #endregion

        #region Functions
        //================================================================================

        /// <summary>
        /// Determines whether responsible for specified command that is to be execute.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        bool ICommandTarget.IsResponsible( ICommand command )
        {
            // Each explicit ICommandTarget member checks its arguments and then calls the matching
            // protected Do* method. Overrides therefore always receive a non-null command.
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }

            return DoIsResponsible( command );
        }

        /// <summary>
		/// Updates the UI of the command.
		/// </summary>
		/// <param name="command">The command to be updated.</param>
		/// <param name="updateUI">The ICommandUIUpdate to the command UI.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <c>updateUI</c> is a null reference.
        /// </exception>
        bool ICommandTarget.UpdateCommandUI( ICommand command, ICommandUIUpdate updateUI )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }
            if ( updateUI == null )
            {
                throw new ArgumentNullException( "updateUI" );
            }
            return DoUpdateCommandUI( command, updateUI );
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
		/// <param name="command">Command to be executed.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        CommandResult ICommandTarget.Execute( ICommand command )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }

            return DoExecute( command );
        }

        /// <summary>
        /// Gets the undo behavior for the specified command.
        /// </summary>
        /// <param name="command">The command undo behavior is requested for.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        TargetUndoBehavior ICommandTarget.GetUndoBehavior( ICommand command )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }

            return DoGetUndoBehavior( command );
        }

        /// <summary>
        /// Returns the creating macro of the command.
        /// </summary>
        /// <param name="command">The command to create the command macro for.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        string ICommandTarget.CreateMacro( ICommand command )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }
        
            return DoCreateMacro( command );
        }

        /// <summary>
		/// This method can be implemented to provide extended descriptions for a command.
		/// </summary>
        /// <param name="command">The command for wich the command description is requested.</param>
		/// <param name="simpleDescription">Out parameter for descriptions that that are used inside window list entries or tool tips for MenuItems. Should be quite short.</param>
		/// <param name="detailedDescription">Out parameter for descriptions that offer a more detailed information about the usually more complex semantics of a certain command. Used for the Description property of menu items and toolbar buttons.</param>
		/// <param name="tooltipText">Out parameter for text that is used to provide a tooltip for menu items and toolbar buttons.</param>
        void ICommandTarget.GetDescription( ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }
        
            DoGetDescription( command, out simpleDescription, out detailedDescription, out tooltipText );
        }

        /// <summary>
        /// Determines whether responsible for specified command that is to be execute.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        protected virtual bool DoIsResponsible( ICommand command )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }
            // The match is an exact, case-sensitive string comparison. A null command.CommandID
            // never matches. A null CommandID from the override throws NullReferenceException.
            return ( CommandID.Equals( command.CommandID ) );
        }

        /// <summary>
		/// Updates the UI of the command.
		/// </summary>
		/// <param name="command">The command to be updated.</param>
		/// <param name="updateUI">The ICommandUIUpdate to the command UI.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>command</c> is a null reference.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <c>updateUI</c> is a null reference.
        /// </exception>
        protected virtual bool DoUpdateCommandUI( ICommand command, ICommandUIUpdate updateUI )
        {
            if ( command == null )
            {
                throw new ArgumentNullException( "command" );
            }
            if ( updateUI == null )
            {
                throw new ArgumentNullException( "updateUI" );
            }

            // By default the command is always enabled. Override this to enable it only under some
            // condition.
            updateUI.Enabled = true;
            // The return value goes back unchanged to the caller of
            // ICommandTarget.UpdateCommandUI.
            return true;
        }

        /// <summary>
        /// Gets the undo behavior for the specified command.
        /// </summary>
        /// <param name="command">The command undo behavior is requested for.</param>
        protected virtual TargetUndoBehavior DoGetUndoBehavior( ICommand command )
        {
            // Every command is undoable unless a derived handler overrides this.
            return TargetUndoBehavior.CanUndo;
        }

        /// <summary>
        /// Returns the creating macro of the command.
        /// </summary>
        /// <param name="command">The command to create the command macro for.</param>
        protected virtual string DoCreateMacro( ICommand command )
        {
            // An empty string means that no macro is produced for the command.
            return string.Empty;
        }

        /// <summary>
		/// This method can be implemented to provide extended descriptions for a command.
		/// </summary>
        /// <param name="command">The command for wich the command description is requested.</param>
		/// <param name="simpleDescription">Out parameter for descriptions that that are used inside window list entries or tool tips for MenuItems. Should be quite short.</param>
		/// <param name="detailedDescription">Out parameter for descriptions that offer a more detailed information about the usually more complex semantics of a certain command. Used for the Description property of menu items and toolbar buttons.</param>
		/// <param name="tooltipText">Out parameter for text that is used to provide a tooltip for menu items and toolbar buttons.</param>
        protected virtual void DoGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three descriptions refer to the same instance. With the default
            // DoGetSimpleDescription, all three are null.
            DoGetSimpleDescription(out simpleDescription);
            detailedDescription = simpleDescription;
            tooltipText = simpleDescription;
        }

        /// <summary>
        /// This method can be implemented to provide extended description for a command.
        /// </summary>
        /// <param name="simpleDescription">Out parameter for descriptions that that are used inside window list entries or tool tips for MenuItems. Should be quite short.</param>
        protected virtual void DoGetSimpleDescription(out MultiLanguageString simpleDescription)
        {
            // Derived handlers override this to supply text. Otherwise every description of the
            // command stays null.
            simpleDescription = null;
        }

        #endregion
    }
}
