using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Handles "Common.SetProperty" and "Common.SetProperties" by writing values directly through
    /// property adapters.
    /// </summary>
    internal class PEPropertySetValueCmdTarget : IDlc, ICommandTarget
    {
        private IWorkingContext m_DlcWorkingContext;

        #region Commands

        #region ICommandTarget Members

        /// <summary>
        /// Check whether the command target is able to execute the given command.
        /// </summary>
        /// <param name="command">Command to check.</param>
        /// <returns>True, when the command target can execute the command, else false.</returns>
        public bool IsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException(nameof(command));
            }


            if (command.CommandID == "Common.SetProperty")
            {
                return true;
            }
            if (command.CommandID == "Common.SetProperties")
            {
                return true;
            }
            return false;


        }

        /// <summary>
        /// Update the user interface for the given command.
        /// </summary>
        /// <param name="command">The command for which the UI has to be updated.</param>
        /// <param name="updateUi">Updating interface for enabled/checked state. </param>
        /// <returns>True when the command could be updated, else false.</returns>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException(nameof(command));
            }

            bool isUpdated = false;
            if (command.CommandID == "Common.SetProperty")
            {
                isUpdated = true;
            }
            else if (command.CommandID == "Common.SetProperties")
            {
                isUpdated = true;
            }
            return (isUpdated);

        }

        /// <summary>
        /// Execute the given command.
        /// </summary>
        /// <param name="command">Command to execute.</param>
        /// <returns>Result from command execution.</returns>
        public CommandResult Execute(ICommand command)
        {
            // An unknown command ID returns NotHandled.
            if (command == null)
            {
                throw new System.ArgumentNullException(nameof(command));
            }

            CommandResult result = new CommandResult(CommandReturnCodes.NotHandled, null);
            if (command.CommandID == "Common.SetProperty")
            {
                // First try to handle with the PropertyAdapter.
                IPropertyAdapter adapter = command.Arguments[PEPropertySetValueCmdArgsCollection.PropertyAdapterKey] as IPropertyAdapter;
                // With an adapter, the value is written without raising another command.
                if (adapter != null)
                {
                    adapter.SetValueWithoutCommand(command.Arguments[PEPropertySetValueCmdArgsCollection.ValueKey]);
                    result.ReturnCode = CommandReturnCodes.Handled;
                }
                else
                {
                    // Handling with adapter has failed, try it over the properties. With the property a IPropertyAdapte could possibly be found.
                    System.Collections.Generic.IDictionary<string,object> properies = new System.Collections.Generic.Dictionary<string, object>();
                    // Without an adapter, the "Name" argument is used as the property key. A
                    // missing name gives a null key, which makes Dictionary.Add throw.
                    properies.Add((string)command.Arguments["Name"], command.Arguments[PEPropertySetValueCmdArgsCollection.ValueKey]);
                    return this.SetProperties(command, properies);
                }
            }
            else if (command.CommandID == "Common.SetProperties")
            {
                // A missing or wrongly typed "Properties" entry becomes null, and SetProperties
                // throws for it.
                System.Collections.Generic.IDictionary<string, object> properties = command.Arguments["Properties"] as System.Collections.Generic.IDictionary<string, object>;
                return this.SetProperties(command, properties);
            }
            return result;
        }

        /// <summary>
        /// Get undo behavior for the given command.
        /// </summary>
        /// <param name="command">Command to check.</param>
        /// <returns>Undo behavior for this command.</returns>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException(nameof(command));
            }

            TargetUndoBehavior undoBehavior = TargetUndoBehavior.IgnoreUndo;
            if (command.CommandID == "Common.SetProperty")
            {
                undoBehavior = TargetUndoBehavior.CanUndo;
            }
            if (command.CommandID == "Common.SetProperties")
            {
                undoBehavior = TargetUndoBehavior.CanUndo;
            }

            return (undoBehavior);
        }

        #endregion

        /// <summary>
        /// Create a macro command that can be used to execute the given command again.
        /// </summary>
        /// <param name="command">Command to create macro command for.</param>
        /// <returns>Macro command.</returns>
        public string CreateMacro(ICommand command)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns a simple description, a detailed description and a tooltip text of the specified command object.
        /// </summary>
        /// <param name="command">The command for which the descriptions shall be returned.</param>
        /// <param name="simpleDescription">The simple description(s)</param>
        /// <param name="detailedDescription">The detailed description(s)</param>
        /// <param name="tooltipText">The tooltip text(s)</param>
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException(nameof(command));
            }

            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            // Resources are resolved from this assembly's full name and the fixed namespace.
            string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            const string resourceNamespace = "Siemens.Automation.DataBinding";

            MultiLanguageString typeName = GetCommandObjectTypeName(command);
            MultiLanguageString instanceName = GetCommandObjectInstanceName(command);
            MultiLanguageString propertyName = null;

            if (command.CommandID == "Common.SetProperty")
            {
                IPropertyAdapter adapter = command.Arguments[PEPropertySetValueCmdArgsCollection.PropertyAdapterKey] as IPropertyAdapter;
                if (adapter != null)
                {
                    propertyName = GetPropertyName(adapter);
                }
                // The most specific text that can be built is chosen: property, type and instance
                // first, then type and instance, then type alone. A default text is used when no
                // type name exists.
                if (typeName != null)
                {
                    if (instanceName == null)
                    {
                        simpleDescription = new MultiLanguageString("CmdDescription.SetProperty", assemblyName, resourceNamespace, new object[] { typeName });
                    }
                    else if (propertyName != null)
                    {
                        simpleDescription = new MultiLanguageString("CmdDescription.SetPropertyAttributeName", assemblyName, resourceNamespace, new object[] { propertyName, typeName, instanceName });
                    }
                    else
                    {
                        simpleDescription = new MultiLanguageString("CmdDescription.SetPropertyInstance", assemblyName, resourceNamespace, new object[] { typeName, instanceName });
                    }
                }
            }
            else if (command.CommandID == "Common.SetProperties" && typeName != null)
            {
                if (instanceName != null)
                {
                    simpleDescription = new MultiLanguageString("CmdDescription.SetPropertiesInstance", assemblyName, resourceNamespace, new object[] { typeName, instanceName });
                }
                else
                {
                    simpleDescription = new MultiLanguageString("CmdDescription.SetProperties", assemblyName, resourceNamespace, new object[] { typeName });
                }
            }

            // Ensures that a simple description is always returned. The detailed description and
            // tooltip remain null.
            if (simpleDescription == null)
            {
                simpleDescription = new MultiLanguageString("CmdDescription.SetPropertyDefault", assemblyName, resourceNamespace);
            }
        }

        /// <summary>
        /// This method is invoked after BROWSE phase to show the command not activated.
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// Attaches the DLC to its working context.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException(nameof(workingContext));
            }
            DlcWorkingContext = workingContext;
            return (true);
        }

        /// <summary>
        /// Notifies a DLC that it will be detached from its working context.
        /// </summary>
        public void PreDetach()
        {
        }

        /// <summary>
        /// Checks whether the DLC can be disabled (closed).
        /// </summary>
        public PreDetachResults CanUnload
        {
            get
            {
                return PreDetachResults.CanClose;
            }
        }

        /// <summary>
        /// Notifies a DLC that it will be detached from its working context.
        /// </summary>
        public void Detach()
        {
            DlcWorkingContext = null;
        }

        /// <summary>
        /// This methods clones the DLC.
        /// </summary>
        /// <param name="workingContext">The working context of the new DLC.</param>

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning is not supported, and null is returned.
            return null;
        }

        /// <summary>
        /// Gets the identifiable name of the DLC class/its instances as needed by the  service break-in which reads and writes the IDs.
        /// </summary>
        public string ClassName
        {
            get
            {
                return GetType().FullName;
            }
        }

        /// <summary>
        /// The working context with or within which the DLC works.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get
            {
                return DlcWorkingContext;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The working context with or within which the DLC works.
        /// </summary>
        protected IWorkingContext DlcWorkingContext
        {
            get
            {
                return m_DlcWorkingContext;
            }
            set
            {
                m_DlcWorkingContext = value;
            }
        }

        #endregion

        /// <summary>
        /// Set all properties with the dictionary, which defines the propertynames and their desired values.
        /// </summary>
        /// <param name="command">The command with the propertyowners as comandobjects.</param>
        /// <param name="properties">Propertynames and their values which should be set.</param>
        /// <returns>True, if atleast one of the properties could be set. False if none of the properties could be found.</returns>
        private CommandResult SetProperties(ICommand command, System.Collections.Generic.IDictionary<string,object> properties)
        {
            if (properties == null)
            {
                throw new System.ArgumentNullException(nameof(properties), "No 'Properties' given.");
            }
            if (properties.Count == 0)
            {
                throw new System.ArgumentException("'Properties' dictionary is empty.", nameof(properties));
            }

            bool propertyFound = false;
            foreach(object obj in command.CommandObjects)
            {
                IPropertyContainer propertyContainer = GetPropertyContainer(obj);
                if (propertyContainer == null)
                {
                    throw new System.ArgumentException("Given command object does not support IPropertyContainer", nameof(properties));
                }
                foreach (System.Collections.Generic.KeyValuePair<string,object> property in properties)
                {
                    IPropertyAdapter adapter = propertyContainer[property.Key];
                    if (adapter != null)
                    {
                        adapter.SetValueWithoutCommand(property.Value);
                        propertyFound = true;
                    }
                }
            }

            if( propertyFound )
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }
            return new CommandResult(CommandReturnCodes.NotHandled);
        }

        /// <summary>
        /// Get the PropertyContainer of an object.
        /// </summary>
        /// <param name="obj">Object, for which the PropertyContainer should be returned.</param>
        /// <returns>Propertycontainer for the object.</returns>
        private IPropertyContainer GetPropertyContainer( object obj )
        {
            if (obj != null)
            {
                System.IServiceProvider serviceProvider = obj as System.IServiceProvider;
                if (serviceProvider != null)
                {
                    // The cast throws if the service returns an object of another type.
                    return (IPropertyContainer)serviceProvider.GetService(typeof(IPropertyContainer));
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a MultiLanguageString with the name of the property.
        /// </summary>
        /// <param name="propertyAdapter">Propertyadapter of property.</param>
        /// <returns>Name of the property</returns>
        private MultiLanguageString GetPropertyName(IPropertyAdapter propertyAdapter)
        {
            IPropertyLocalization localization = propertyAdapter.GetService(typeof(IPropertyLocalization)) as IPropertyLocalization;
            if (localization != null)
            {
                return localization.GetAttributeName(new PETypeDescriptorContext(propertyAdapter.PropertyOwner as IPropertyContainer, propertyAdapter));
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the command object or null if it does not have a name.
        /// </summary>
        /// <param name="cmd">Command for which the name should b returned.</param>
        /// <returns>Name of the command object or null.</returns>
        private MultiLanguageString GetCommandObjectInstanceName(ICommand cmd)
        {
            // An instance name is only produced for a single command object. It throws when that
            // object has no property container or no name attribute.
            if (cmd.CommandObjects != null && cmd.CommandObjects.Count == 1)
            {
                IBrowsable browsable = cmd.CommandObjects[0] as IBrowsable;
                if (browsable != null)
                {
                    string nameOfName = browsable.GetBrowsableType().GetNameOfNameAttribute();
                    object name = this.GetPropertyContainer(browsable)[nameOfName].PropertyValue;
                    string stringName = name as string;
                    if (stringName != null)
                    {
                        return new MultiLanguageString(stringName);
                    }
                    MultiLanguageString msName = name as MultiLanguageString;
                    if( msName != null )
                    {
                        return msName;
                    }
                }
            }
            return null;

        }


        /// <summary>
        /// Gets the name of the type of commandobject.
        /// </summary>
        /// <param name="command">Command for which the name should be returned.</param>
        /// <returns>Name of the type of command object or null if it does not have a name.</returns>
        private MultiLanguageString GetCommandObjectTypeName(ICommand command)
        {
            if (command.CommandObjects == null || command.CommandObjects.Count < 1)
            {
                return null;
            }

            bool commandObjectsTypeEqual = true;
            Siemens.Automation.Basics.Browsing.IBrowsable compareTo = null;
            string typename = null;
            int numberOfCommandObjects = 0;

            foreach (object cmdObj in command.CommandObjects)
            {
                if ((compareTo = cmdObj as Siemens.Automation.Basics.Browsing.IBrowsable) != null)
                {
                    if (typename == null)
                    {
                        typename = compareTo.GetBrowsableType().TypeName;
                    }
                    else if (typename != compareTo.GetBrowsableType().TypeName)
                    {
                        commandObjectsTypeEqual = false;
                    }
                }
                else
                {
                    commandObjectsTypeEqual = false;
                }

                ++numberOfCommandObjects;

                // This function is potentially run on a multi-threaded environment and may block other threads for too long.
                // Therefore we restrict this function to scanning a fixed number of command objects.
                const int maxNumberOfCommandObjectsToScan = 50;
                // The scan stops after 51 objects, so any later object with a different type is
                // not seen.
                if (numberOfCommandObjects > maxNumberOfCommandObjectsToScan)
                {
                    break;
                }
                if (!commandObjectsTypeEqual)
                {
                    break;
                }
            }

            if (commandObjectsTypeEqual)
            {
                // compareTo holds the last scanned object here, and it is non-null because every
                // scanned object was a browsable of the same type.
                MultiLanguageString typeName = compareTo.GetBrowsableType().GetLocalizedTypeName(numberOfCommandObjects > 1);

                return typeName;

            }
            return null;
        }
    }
}
