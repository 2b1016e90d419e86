/*
 * Queues edits to HMI objects (property changes, creations and deletions) into one top-level batch
 * command, and acts as the command target that carries out that batch and other routed commands.
 * The public queueing methods add inner commands to a batch that is created on first use. Execute
 * hands the batch to the command processor; the batch was built with this object as its target, so
 * it returns through Execute(ICommand) into DoHmiBusinessLogicDataServiceCommand, which runs each
 * inner command in queue order. Ids starting with "Common." or "Hmi." are handled directly:
 * property writes, creation, deletion, linking, compiling, or a reflective method call. The batch
 * field and two flags are shared by all of these, and Execute(bool) clears them in a finally
 * block, so each queue is used for one execution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using System.Reflection;
using System.Globalization;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// This class is responsible for building and executing Commands.
    /// </summary>
    public class PeCommandBuilder : PeCommandProcessorWrapper
    {
        /// <summary>
        /// Holds the ids of the "Common." commands, indexed by the ordinal of CommonCommands. It is
        /// static and is filled once by the first constructor call. IsResponsible and
        /// DoCommonCommandHandling both read it.
        /// </summary>
        private static List<string> s_KnownCommonCommands;

        /// <summary>
        /// Each member's integer value is an index into s_KnownCommonCommands. A new member needs a
        /// matching string assigned in the constructor, because a slot left null would make
        /// item.Equals in IsResponsible throw NullReferenceException.
        /// </summary>
        private enum CommonCommands
        {
            SetProperty,
            Create,
            Delete,
            AddLink,
            RemoveLink,
            SetProperties,
            Compile
        }

        /// <summary>
        /// The pending batch. Null means nothing is queued, which IsEmpty reports. The
        /// HmiBusinessLogicDataServiceCommand property creates it on demand, its CommandObjects
        /// list holds the inner commands in the order they were queued, and ResetInternal drops it.
        /// </summary>
        private ICommand m_hmiBusinessLogicDataServiceCommand = null;
        /// <summary>
        /// Id of the batch command. Execute(ICommand) and IsResponsible check it before any prefix
        /// routing, and a batch found among another batch's inner commands is run recursively.
        /// </summary>
        private const string s_HmiBusinessLogicDataServiceCommandId = "HmiBusinessLogic.Command";

        /// <summary>
        /// The three inner command ids. DoHmiBusinessLogicDataServiceCommand compares against them
        /// to pick a handler, and GetLastInnerCommandIfCommandIdMatchesOrCreateANewOneIfNot
        /// compares against them to decide whether a new request can join the last inner command.
        /// </summary>
        private const string s_SetHmiObjectPropertyCommandId = "HmiBusinessLogic.SetHmiObjectProperty";
        private const string s_CreateHmiObjectCommandId = "HmiBusinessLogic.CreateHmiObject";
        private const string s_DeleteHmiObjectCommandId = "HmiBusinessLogic.DeleteHmiObject";

        /// <summary>
        /// True while ExecuteHmiBusinessLogicDataServiceCommand is running the batch, so that a
        /// re-entrant execution can be detected.
        /// </summary>
        private bool m_isInCommandExecution = false;
        /// <summary>
        /// Read by GetUndoBehavior. A re-entrant execution sets it to false, so the command
        /// processor is told the commands cannot be undone; ResetInternal sets it back to true.
        /// </summary>
        private bool m_supportUndo = true;

        // internal be used by CommandProcessorService
        internal PeCommandBuilder()
        {
            // The list is built only on the first construction and is shared afterwards by every
            // instance.
            if (s_KnownCommonCommands == null)
            {
                // Sizing from the enum gives one slot per member. Filling the slots with null
                // first lets the indexed assignments below address any position.
                int numberOfCommonCommands = Enum.GetValues(typeof(CommonCommands)).Length;
                s_KnownCommonCommands = new List<string>(numberOfCommonCommands);
                for (int idx = 0; idx < numberOfCommonCommands; idx++)
                {
                    s_KnownCommonCommands.Add(null);
                }

                // Each assignment writes to the slot of its own enum member, so the list order
                // follows the enum and not the order of these lines.
                s_KnownCommonCommands[(int)CommonCommands.SetProperty] = "Common.SetProperty";
                s_KnownCommonCommands[(int)CommonCommands.Create] = "Common.Create";
                s_KnownCommonCommands[(int)CommonCommands.Delete] = "Common.Delete";
                s_KnownCommonCommands[(int)CommonCommands.AddLink] = "Common.AddLink";
                s_KnownCommonCommands[(int)CommonCommands.RemoveLink] = "Common.RemoveLink";
                s_KnownCommonCommands[(int)CommonCommands.SetProperties] = "Common.SetProperties";
                s_KnownCommonCommands[(int)CommonCommands.Compile] = "Common.Compile";
            }
        }

        // internal be used by CommandProcessorService
        internal PeCommandBuilder(ICommandProcessor commandProcessor, IWorkingContext peWorkingContext, IContext hmiContext)
            : this()
        {
            // The parameterless constructor runs first, so the static id list exists before Init
            // is called.
            Init(commandProcessor, peWorkingContext, hmiContext);
        }

        #region PE services 

        /// <summary>
        /// Change the HmiObject property without execute the Command 
        /// </summary>
        /// <param name="hmiObjectOrComponent">The HmiObject or component that should be changed like controls in the UI.</param>
        /// <param name="propertyName">The name of the property that should be changed.</param>
        /// <param name="newValue">The new value for the property.</param>
        /// <exception cref="ArgumentException">If the hmiObjectOrComponent could not be get.</exception>
        public virtual void SetHmiObjectPropertyWithoutExecute(object hmiObjectOrComponent, string propertyName, object newValue)
        {
            // Nothing is applied here. The change is queued into the set-property inner command
            // and takes effect only when Execute runs the batch. ArgumentException is thrown when
            // no IHmiObject can be obtained for the object, and InvalidOperationException when no
            // batch can be built.
            CreateOrAddToSetPropertyCommand(hmiObjectOrComponent, propertyName, newValue);
        }
        
        /// <summary>
        /// Change the HmiObject properties without execute the Command 
        /// </summary>
        /// <param name="hmiObjectOrComponent">The HmiObject or component that should be changed like controls in the UI.</param>
        /// <param name="propertyValueCollection">The NameObjectCollection key is the name of a property to change, the value is the new value for the property.</param>
        /// <exception cref="ArgumentException">If the hmiObjectOrComponent could not be get.</exception>
        public virtual void SetHmiObjectPropertiesWithoutExecute(object hmiObjectOrComponent, NameObjectCollection propertyValueCollection)
        {
            // Unlike the single-property overload, this always appends a new object and collection
            // pair to the set-property inner command, even when the same object was queued last.
            // The whole collection is applied for that entry when the batch runs.
            CreateOrAddToSetPropertyCommand(hmiObjectOrComponent, propertyValueCollection);
        }

        /// <summary>
        /// Creates HmiObjects without executing the command
        /// </summary>
        /// <param name="hmiObjectType">The Type of the HmiObject that should be created.</param>
        /// <param name="parent">The parent of the HmiObject that should be created.</param>
        /// <param name="count">The number of HmiObjects that should be created.</param>
        /// <returns>List of HmiObjects, that are created.</returns>
        /// <exception cref="ArgumentNullException">The type could not be found.</exception>   
        /// <exception cref="InvalidOperationException">Something unexpected happens.</exception>
        public virtual ArrayList CreateHmiObjects(Type hmiObjectType, HmiObjectHandle parent, int count)
        {
            // Delegates with no name, subtype or init data and with returnBase false. The returned
            // list is empty at this point and receives the created objects when the queued batch
            // is executed.
            return CreateOrAddToCreateHmiObjectsCommand(hmiObjectType, null, null, null, parent, false, count);
        }

        /// <summary>
        /// Creates HmiObjects without executing the command
        /// </summary>
        /// <param name="hmiObjectType">The Type of the HmiObject that should be created.</param>
        /// <param name="name">The name of the HmiObject that should be created.</param>
        /// <param name="subtype">The subtype of the HmiObject that should be created.</param>
        /// <param name="initData">This IDictionary must have the name of properties as key and the value for the property.</param>
        /// <param name="parent">The parent of the HmiObject that should be created.</param>
        /// <param name="returnBase">Returns the IHmiObject, if its true, the parameter is false, the business logic object will be returned.</param>
        /// <param name="count">The number of HmiObjects that should be created.</param>
        /// <returns>List of HmiObjects, that are created.</returns>
        /// <exception cref="ArgumentNullException">If the type could not be found, R-SDBG, R-INBLM.</exception>   
        /// <exception cref="InvalidOperationException">Something unexpected happens.</exception>
        public virtual ArrayList CreateHmiObjects(Type hmiObjectType, string name, string subtype, IDictionary initData, HmiObjectHandle parent, bool returnBase, int count)
        {
            // Every call appends its own create inner command, and creations are never merged with
            // an earlier one. N calls therefore give N inner commands, each with its own result
            // list.
            return CreateOrAddToCreateHmiObjectsCommand(hmiObjectType, name, subtype, initData, parent, returnBase, count);
        }

        /// <summary>
        /// Deletes an HmiObject without executing the command
        /// </summary>
        /// <param name="hmiObject">The HmiObject that should be deleted.</param>
        /// <exception cref="ArgumentNullException">If something goes wrong.</exception>
        public virtual void DeleteHmiObject(IHmiObject hmiObject)
        {
            // Wrapping the single object in a one-element list sends it down the shared delete
            // path, so consecutive single deletions join the same delete inner command.
            ArrayList hmiObjects = new ArrayList(1);
            hmiObjects.Add(hmiObject);
            CreateOrAddToDeleteHmiObjectsCommand(hmiObjects);
        }

        /// <summary>
        /// Deletes an HmiObject without executing the command
        /// </summary>
        /// <param name="hmiObjects">IEnumerable, where the objects are elements of IHmiObject or ICoreObject.</param>
        /// <exception cref="ArgumentNullException">If something goes wrong.</exception>
        public virtual void DeleteHmiObjects(ArrayList hmiObjects)
        {
            // The elements are appended in order to the last inner command if it is a delete
            // command, and otherwise to a new one. An empty list still creates that inner command.
            this.CreateOrAddToDeleteHmiObjectsCommand(hmiObjects);
        }

        #endregion PE services

        /// <summary>
        /// Removes all commands that are in the command queue.
        /// </summary>
        public void Reset()
        {
            // Drops the queued batch without executing it and restores the undo flags.
            ResetInternal();
        }

        /// <summary>
        /// Returns true if all the commands in the queue have been executed.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Reads the field rather than the HmiBusinessLogicDataServiceCommand property,
                // because the property would create an empty batch as a side effect.
                return null == this.m_hmiBusinessLogicDataServiceCommand;
            }
        }

        /// <summary>
        /// Executes all the commands that are in the command queue. 
        /// </summary>
        /// <returns>true, if all currently stored commands are executed successfully, false otherwise.</returns>
        public bool Execute()
        {
            // Runs the queue with undoRequired set to true.
            return Execute(true);
        }

        /// <summary>
        /// Executes all the commands that are in the command queue. 
        /// </summary>
        /// <param name="undoRequired">false if the top level command should not store execution information for undo/redo, true default.</param>
        /// <returns>true, if all currently stored commands are executed successfully, false otherwise.</returns>
        public bool Execute(bool undoRequired)
        {
            // Returns true only when the batch result is Handled. An empty queue yields Unknown
            // from ExecuteHmiBusinessLogicDataServiceCommand, so this returns false.
            bool returnValue = false;
            try
            {
                // The batch was created with this object as its target, so execution comes back
                // through Execute(ICommand) to DoHmiBusinessLogicDataServiceCommand. Any exception
                // propagates after the finally block has cleared the queue.
                CommandResult result = ExecuteHmiBusinessLogicDataServiceCommand();

                if (result.ReturnCode == CommandReturnCodes.Handled)
                {
                    returnValue = true;
                }
            }
            finally
            {
                // remove all existing old commands
                this.ResetInternal();
            }

            return returnValue;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="command">The command, that should be executed.</param>
        /// <returns>Returns the executed command, if successful.</returns>
        public override CommandResult Execute(ICommand command)
        {
            // Starts as Unknown, which is what a null command and any unrecognised id return.
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);
            if (null != command)
            {
                try
                {
                    // Routing order: the top-level batch id comes first, then the "Common."
                    // prefix, then "Hmi.<...>.<Method>", where the last dot-separated fragment
                    // names the method to invoke. Other ids return Unknown.
                    if (command.CommandID.Equals(PeCommandBuilder.s_HmiBusinessLogicDataServiceCommandId))
                    {
                        ret = DoHmiBusinessLogicDataServiceCommand(command);
                    }
                    else
                    {
                        // Example: "Hmi.Screen.Update" splits into three fragments. The first
                        // selects the Hmi branch and the last, "Update", is passed on as the
                        // method name. An id of just "Hmi", with no dot, has one fragment and
                        // stays Unknown.
                        string[] fragments = command.CommandID.Split('.');
                        if (fragments.Length > 0)
                        {
                            if (fragments[0].Equals("Common"))
                            {
                                ret = DoCommonCommandHandling(command);
                            }
                            else if (fragments[0].Equals("Hmi") && fragments.Length > 1)
                            {
                                ret = DoHmiCommandCallMethod(command, fragments[fragments.Length - 1]);
                            }
                        }
                    }
                }
                catch (RecoverableException ex)
                {
                    // Only RecoverableException becomes an Error result that carries the
                    // exception. Any other exception leaves this method, for example the
                    // NotSupportedException from PropertyAdapter.
                    return new CommandResult(CommandReturnCodes.Error, null, ex);
                }
            }
            return ret; 
        }

        private CommandResult DoCommonCommandHandling(ICommand command)
        {
            CommandResult ret;
            // A substitution collaborator gets the first look. When it accepts the command, ret
            // already holds its result and none of the built-in handlers run.
            if (!CheckForCommandSubstitution(command, out ret))
            {
                // An id that starts with "Common." but matches none of the seven known strings
                // falls through with the Unknown result set by CheckForCommandSubstitution.
                if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.SetProperty]))
                {
                    ret = DoCommonCommandSetProperty(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.Create]))
                {
                    ret = DoCommonCommandCreate(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.Delete]))
                {
                    ret = DoCommonCommandDelete(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.AddLink]))
                {
                    ret = DoCommonCommandAddLink(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.RemoveLink]))
                {
                    ret = DoCommonCommandRemoveLink(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.SetProperties]))
                {
                    ret = DoCommonCommandSetProperties(command);
                }
                else if (command.CommandID.Equals(PeCommandBuilder.s_KnownCommonCommands[(int)CommonCommands.Compile]))
                {
                    ret = DoCommonCommandCompile(command);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true whenever a substitution collaborator accepts the command, even if it
        /// supplies no replacement; the command is then treated as handled with an Unknown
        /// result, and the normal handling is skipped.
        /// </summary>
        private bool CheckForCommandSubstitution(ICommand command, out CommandResult commandResult)
        {
            // The result starts as Unknown, so an accepted command that yields no replacement
            // reports Unknown.
            commandResult = new CommandResult(CommandReturnCodes.Unknown);
            bool subsitutionWasActive = false;
            if (command != null && command.CommandObjects != null && command.CommandObjects.Count > 0)
            {
                // The collaborator is looked up only through the first command object, and only if
                // it implements IServiceProvider. Commands without objects skip substitution.
                IServiceProvider serviceProvider = command.CommandObjects[0] as IServiceProvider;
                if (serviceProvider != null)
                {
                    ISupportCommandSubstitution subsitutionCollaborator = serviceProvider.GetService(typeof(ISupportCommandSubstitution)) as ISupportCommandSubstitution;
                    if (subsitutionCollaborator != null && subsitutionCollaborator.CanHandleCommandSubstitution(command))
                    {
                        subsitutionWasActive = true;
                        ICommand substitutionCommand = subsitutionCollaborator.SubstituteCommand(command);
                        if (substitutionCommand != null)
                        {
                            // The replacement goes through the command processor rather than
                            // straight to this object, so any responsible target can handle it,
                            // this one included.
                            commandResult = CommandProcessor.Execute(substitutionCommand).CommandResult;
                        }
                    }
                }
            }
            return subsitutionWasActive;
        }

        private CommandResult DoCommonCommandSetProperty(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // Needs at least one command object and at least two arguments; otherwise the result
            // stays Unknown and no error is reported. The "Name" argument selects the property
            // adapter and the "Value" argument is written.
            if (command.CommandObjects.Count > 0 && command.Arguments.Count > 1)
            {
                object first = command.CommandObjects[0];
                if (first != null)
                {
                    // Set the value. 
                    IPropertyAdapter propertyAdapter = PropertyAdapter(first, (string)command.Arguments["Name"]);
                    // SetValueWithoutCommand writes the value directly instead of queueing another
                    // command.
                    propertyAdapter.SetValueWithoutCommand(command.Arguments["Value"]);
                    ret.ReturnCode = CommandReturnCodes.Handled;
                }
            }
            return ret;
        }

        private static IPropertyAdapter PropertyAdapter(object hmiObjectOrComponent, string propertyAdapterName)
        {
            // Both checks throw instead of returning an Error result, so the exception leaves
            // Execute(ICommand).
            if (hmiObjectOrComponent == null)
            {
                throw new ArgumentNullException("hmiObjectOrComponent");
            }

            if (string.IsNullOrEmpty(propertyAdapterName))
            {
                throw new ArgumentNullException("propertyAdapterName");
            }

            // The object must implement IServiceProvider; otherwise the cast throws
            // InvalidCastException.
            IServiceProvider serviceProvider = (IServiceProvider)hmiObjectOrComponent;
            // The external property container is asked first, so an adapter it provides wins over
            // an adapter of the same name in the ordinary IPropertyContainer.
            IExternalPropertyContainer externalPropertyContainer = serviceProvider.GetService(typeof(IExternalPropertyContainer)) as IExternalPropertyContainer;

            if (externalPropertyContainer != null)
            {
                IPropertyAdapter pa = externalPropertyContainer[propertyAdapterName];
                if (pa != null)
                {
                    return pa;
                }
            }

            IPropertyContainer propertyContainer = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;

            if (propertyContainer != null)
            {
                IPropertyAdapter pa = propertyContainer[propertyAdapterName];
                if (pa != null)
                {
                    return pa;
                }
            }

            // When neither container has the adapter, the lookup fails with NotSupportedException
            // instead of returning null.
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Mapping error: Can not get property adapter '{0}'.", propertyAdapterName));
        }

        private CommandResult DoCommonCommandSetProperties(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // Same guard as the single-property case: at least one object and at least two
            // arguments.
            if (command.CommandObjects.Count > 0 && command.Arguments.Count > 1)
            {
                object first = command.CommandObjects[0];
                if (first != null)
                {
                    // Set the value. 
                    Dictionary<string, object> properties = command.Arguments["Properties"] as Dictionary<string, object>;
                    if (properties != null)
                    {
                        foreach (KeyValuePair<string, object> prop in properties)
                        {
                            // Pairs are looked up and written in the dictionary's enumeration
                            // order. A missing adapter throws from PropertyAdapter and stops the
                            // remaining pairs.
                            IPropertyAdapter propertyAdapter = PropertyAdapter(first, prop.Key);
                            propertyAdapter.SetValueWithoutCommand(prop.Value);
                        }
                    }
                    ret.ReturnCode = CommandReturnCodes.Handled;
                }
            }
            return ret;
        }

        private CommandResult DoCommonCommandCompile(ICommand command)
        {
            string dispatcherName = "Siemens.Automation.Openness.Services.Compiler.CommandHandler";

            // The compiler command handler is loaded by its type name through the HMI context. If
            // it cannot be loaded, or is not an ICommandTarget, target is null.
            ICommandTarget target = HmiContext.LoadDlc(dispatcherName) as ICommandTarget;
            string commandName = "Engineering.Compile";
            // The redirected command keeps the original arguments, but its command object is the
            // target of the first command object rather than that object itself.
            IList commandObjects =  ReplaceCommandObjectWithTarget(command);

            ICommand redirectedCommand = CommandProcessor.CreateCommand(commandName, commandObjects, command.Arguments, target);
            // When no target was loaded, this default result is returned; the redirected command
            // is built but never executed.
            CommandResult commandResult = new CommandResult();

            if (target != null)
            {
                commandResult = target.Execute(redirectedCommand);
            }

            return commandResult;
        }

        private IList ReplaceCommandObjectWithTarget(ICommand command)
        {
            // Stays null when there is no first object, when that object is not a core object, or
            // when it has no ICoreAttributes set.
            Siemens.Automation.ObjectFrame.ICoreObject target = null;
            if (command.CommandObjects != null && command.CommandObjects.Count > 0)
            {
                Siemens.Automation.ObjectFrame.ICoreObject coreObject = command.CommandObjects[0] as Siemens.Automation.ObjectFrame.ICoreObject;
                if (coreObject != null)
                {
                    Siemens.Automation.ObjectFrame.ICoreAttributes coreAttributes =  coreObject.GetAttributeSet(typeof(Siemens.Automation.ObjectFrame.ICoreAttributes)) as Siemens.Automation.ObjectFrame.ICoreAttributes;
                    if (coreAttributes != null)
                    {
                        target = coreAttributes.Target;
                    }
                }
            }

            // The list always holds exactly one element, which is null in the cases above.
            List<Siemens.Automation.ObjectFrame.ICoreObject> commandObjects = new List<Siemens.Automation.ObjectFrame.ICoreObject>() { target };
            return commandObjects;
        }

        private CommandResult DoCommonCommandCreate(ICommand command)
        {
            #region CommonCommand.Create:
            /*  
                ret 	CommandResult	
                Command	Type        Object
                        {type calls the corresponding createmethod in BLFactory}
                        string      Object
                        {optional: name, must fit to the expression \A(?#Letter)\p{L}(?#rest)[\p{L}\p{Nd}_ ]*\Z}
                        {if Type = KindOfObject, object name in story}
                        Initializer MappingDictionary   {optional if Type = KindOfObject}
                        {mapping: name of adapter_part | value}
                        Subtype     string          {optional: type,...}
                        Count       int   {optional default=1}

                Create Command: create some (count) objects and add it to the ret CommandResult ReturnValue       
            */            
            #endregion

            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);
            // An empty argument list leaves the result Unknown. "Count" defaults to 1 and must be
            // an int when present.
            if (command.Arguments.Count > 0)
            {
                int count = 1;
                if (command.Arguments["Count"] != null)
                {
                    count = (int)command.Arguments["Count"];
                }
                // Set to Handled before creation starts; CreateHmiObjectsInternal overwrites it
                // with Error when creation fails.
                ret.ReturnCode = CommandReturnCodes.Handled;
                string name = null;
                IDictionary initializer = command.Arguments["Initializer"] as IDictionary;
                if (initializer != null && initializer.Count > 0)
                {
                    // To find out the name in createmethod we add the command as new key in the initializer. 
                    initializer.Add("$_CreateCommand", command);

                    // The "$_CreateCommand" key added just above goes into the same dictionary
                    // this loop enumerates, so the loop visits it as well. The name is taken from
                    // the first key equal to "Name" or to the full ICoreAttributes name key.
                    foreach (DictionaryEntry keyValues in initializer)
                    {
                        string propName = (string)keyValues.Key;
                        if (propName.Equals("Name") ||
                            propName.Equals("Siemens.Automation.ObjectFrame.ICoreAttributes.Name"))
                        {
                            name = (string)keyValues.Value;
                            break;
                        }
                    }
                }

                // Null means the argument was absent, and then the parameter object's MakeUnique
                // keeps its own default.
                bool? makeUnique = null;
                if (command.Arguments["MakeUnique"] != null)
                {
                    makeUnique = (bool)command.Arguments["MakeUnique"];
                }

                // The "Type" string is resolved through TypeResolver and the parent is the first
                // command object. returnBase is always true here, whereas on the queued create
                // path the caller chooses it.
                ArrayList newHmiObjects = CreateHmiObjectsInternal(TypeResolver.Resolve((string)command.Arguments["Type"]),
                                                                    name,
                                                                    (IDictionary<string, object>)command.Arguments["Initializer"],
                                                                    (string)command.Arguments["Subtype"],
                                                                    command.CommandObjects[0],
                                                                    makeUnique,
                                                                    true,
                                                                    count,
                                                                    ref ret);
                // Shape of the return value: one object is returned by itself, several are
                // returned as the list, and a count of 0 returns an empty list.
                if (ret.ReturnCode == CommandReturnCodes.Handled)
                {
                    // If we create one object set it as return value. 

                    if (newHmiObjects == null)
                    {
                        ret.ReturnValue = null;
                    }
                    else if (newHmiObjects.Count == 1)
                    {
                        object data = newHmiObjects[0];
                        // Only when a single object was created are the initializer values also
                        // applied through _SetValueHack.
                        _SetValueHack(data as IServiceProvider, command.Arguments["Initializer"] as IDictionary);
                        ret.ReturnValue = data;
                    }
                    else
                    {
                        ret.ReturnValue = newHmiObjects;
                    }
                }
            }
            return ret;
        }

        private void _SetValueHack(IServiceProvider serviceProvider, IDictionary initData)
        {
            // Skipped for IBusinessLogicManagedObject instances and when there is no init data or
            // no IPropertyContainer. Keys without a matching adapter are ignored rather than
            // reported.
            if (serviceProvider != null && initData != null && !(serviceProvider is IBusinessLogicManagedObject))
            {
                IPropertyContainer propertyContainer = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                if (propertyContainer != null)
                {
                    foreach (DictionaryEntry entry in initData)
                    {
                        IPropertyAdapter propertyAdapter = propertyContainer[(string)entry.Key];
                        if (propertyAdapter != null)
                        {
                            propertyAdapter.SetValueWithoutCommand(entry.Value);
                        }
                    }
                }
            }
        }

        private CommandResult DoCommonCommandDelete(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // DeleteHmiObjectInternal sets Handled first and switches to Error for any object it
            // cannot delete.
            DeleteHmiObjectInternal(command.CommandObjects, ref ret);

            return ret;
        }

        private CommandResult DoCommonCommandAddLink(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // A missing or empty relation, or a null first object, leaves the result Unknown.
            // Unlike RemoveLink, the "Target" argument may be null here.
            string relationName = command.Arguments["Relation"] as string;
            if (relationName != null && relationName.Length > 0)
            {
                object sourceObject = command.CommandObjects[0];
                if (null != sourceObject)
                {
                    object targetObject = command.Arguments["Target"];
                    AddLinkInternal(relationName, targetObject, sourceObject, ref ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds a link to an other object to another object that can handle it, 
        /// the second object must be a IHmiObject, IBusinessLogicManagedObject or ICoreObject.
        /// </summary>
        /// <param name="relationName">The relation name that should be added to the HmiObject.</param>
        /// <param name="targetObject">The target object for the relation that should be added.</param>
        /// <param name="sourceObject">The hmiObject that should be linked.</param>
        /// <param name="commandResult"></param>
        private void AddLinkInternal(string relationName, object targetObject, object sourceObject, ref CommandResult commandResult)
        {
            // Invalid input is reported as an Error result holding the exception, not thrown.
            if (null == relationName)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("relationName");
                return;
            }
            if (relationName.Length == 0)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("relationName is empty.", "relationName");
                return;
            }
            if (null == sourceObject)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("sourceObject");
                return;
            }

            // Three ways are tried in order. First, the source's ISupportIBrowsableLinks service,
            // when it accepts the relation and the target is IBrowsable. Second, a business logic
            // managed source. Third, the source's core object. This flag keeps the later ways from
            // adding the link again.
            bool relationToInstanceDataHasBeenAdded = false;

            if (sourceObject is IServiceProvider)
            {
                ISupportIBrowsableLinks iBrowLinkSupport = ((IServiceProvider)sourceObject).GetService(typeof(ISupportIBrowsableLinks)) as ISupportIBrowsableLinks;
                if (iBrowLinkSupport != null)
                {
                    if (iBrowLinkSupport.CanHandleLink(relationName))
                    {
                        if (targetObject is IBrowsable)
                        {
                            IBrowsable browsableTargetObject = (IBrowsable)targetObject;
                            iBrowLinkSupport.AddLink(relationName, browsableTargetObject);
                            commandResult.ReturnCode = CommandReturnCodes.Handled;
                            relationToInstanceDataHasBeenAdded = true;
                        }
                    }
                }
            }

            if (!relationToInstanceDataHasBeenAdded)
            {
                if (sourceObject is IBusinessLogicManagedObject)
                {
                    // The source is a business logic managed object. 
                    bool succeeded = ((IBusinessLogicManagedObject)sourceObject).AddLink(relationName, targetObject, sourceObject);
                    if (succeeded)
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Handled;
                    }
                    else
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The target object could not be set to the relation \"" + relationName + "\" of the object \"" + sourceObject + "\"...");
                    }
                    return;
                }
                else
                {
                    // An IHmiObject source that is not itself a core object contributes its
                    // CoreObject.
                    Siemens.Automation.ObjectFrame.ICoreObject sourceCoreObject = sourceObject as Siemens.Automation.ObjectFrame.ICoreObject;
                    if (null == sourceCoreObject)
                    {
                        if (sourceObject is IHmiObject)
                        {
                            sourceCoreObject = ((IHmiObject)sourceObject).CoreObject;
                        }
                    }
                    // A source that is none of the supported kinds leaves the result Unknown
                    // rather than reporting an error.
                    if (null != sourceCoreObject)
                    {
                        // A target that is neither a core object nor an IHmiObject yields null,
                        // and that null is still passed to AddLinkToCoreObject.
                        Siemens.Automation.ObjectFrame.ICoreObject targetCoreObject = targetObject as Siemens.Automation.ObjectFrame.ICoreObject;
                        if (null == targetCoreObject)
                        {
                            if (targetObject is IHmiObject)
                            {
                                targetCoreObject = ((IHmiObject)targetObject).CoreObject;
                            }
                        }

                        // The source is a core object. 
                        try
                        {
                            // An ArgumentException raised while resolving or changing the relation
                            // becomes an Error result; other exceptions propagate.
                            if (AddLinkToCoreObject(sourceCoreObject, relationName, targetCoreObject))
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Handled;
                            }
                            else
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Error;
                                commandResult.ReturnValue = new ArgumentException("The target object could not be set to the relation \"" + relationName + "\" of the object \"" + sourceObject + "\"...");
                            }
                        }
                        catch (ArgumentException ex)
                        {
                            commandResult.ReturnCode = CommandReturnCodes.Error;
                            commandResult.ReturnValue = ex;
                        }
                    }
                }
            }
        }

        private bool AddLinkToCoreObject(Siemens.Automation.ObjectFrame.ICoreObject sourceObject, string relationName, Siemens.Automation.ObjectFrame.ICoreObject targetObject)
        {
            bool succeeded = false;
            if (null != sourceObject)
            {
                // The relation is found by name in the source object's type metadata, and the
                // linked collection is fetched by the relation's id. The using block disposes the
                // collection afterwards.
                Siemens.Automation.ObjectFrame.Meta.IRelationInfo relationInfo = sourceObject.GetObjectType().Relations[relationName];
                using (Siemens.Automation.ObjectFrame.ICoreObjectCollection coreObjectCollection = sourceObject.GetLinkedObjects(relationInfo.Id))
                {
                    if (null != coreObjectCollection)
                    {
                        bool cardinalityOne = false;
                        Siemens.Automation.ObjectFrame.ICoreLinkCollection coreLinkCollection = coreObjectCollection as Siemens.Automation.ObjectFrame.ICoreLinkCollection;
                        if (null != coreLinkCollection)
                        {
                            // Only a collection that is an ICoreLinkCollection can report
                            // cardinality; any other collection is treated as many-valued.
                            if (coreLinkCollection.RelationInfo.Cardinality == Siemens.Automation.ObjectFrame.Meta.Cardinality.One)
                            {
                                cardinalityOne = true;
                            }
                        }

                        // For a one-valued relation an existing link is replaced rather than added
                        // to. Example: a relation holding A, given target B, ends up holding B,
                        // while an empty one-valued relation simply gets B added. Many-valued
                        // relations always append.
                        if (cardinalityOne)
                        {
                            if (coreObjectCollection.Count == 1)
                            {
                                coreObjectCollection[0] = targetObject;
                            }
                            else
                            {
                                coreObjectCollection.Add(targetObject);
                            }
                        }
                        else
                        {
                            coreObjectCollection.Add(targetObject);
                        }
                        // Success only means the collection existed. False is returned only for a
                        // null source or a null collection.
                        succeeded = true;
                    }
                }
            }
            return succeeded;
        }

        private CommandResult DoCommonCommandRemoveLink(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // Unlike AddLink, this also needs a non-null "Target"; any missing piece leaves the
            // result Unknown.
            string relationName = command.Arguments["Relation"] as string;
            if (relationName != null && relationName.Length > 0)
            {
                object sourceObject = command.CommandObjects[0];
                if (null != sourceObject)
                {
                    object targetObject = command.Arguments["Target"];
                    if (null != targetObject)
                    {
                        RemoveLinkInternal(relationName, targetObject, sourceObject, ref ret);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes the relation of a HmiObject to an other object, the second object must be a IHmiObject, IBusinessLogicManagedObject or ICoreObject.
        /// </summary>
        /// <param name="relationName">The relation name that should be deleted from the HmiObject.</param>
        /// <param name="targetObject">The target object of the relation that should be deleted.</param>
        /// <param name="sourceObject">The source object of the relation that should be deleted.</param>
        /// <exception cref="ArgumentNullException">If the relationName, targetObject or sourceObject is null.</exception>
        private void RemoveLinkInternal(string relationName, object targetObject, object sourceObject, ref CommandResult commandResult)
        {
            // Invalid input becomes an Error result holding the exception, not a thrown exception.
            if (null == relationName)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("relationName");
                return;
            }
            if (relationName.Length == 0)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("relationName is empty.", "relationName");
                return;
            }
            if (null == targetObject)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("targetObject");
                return;
            }
            if (null == sourceObject)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("sourceObject");
                return;
            }

            // Same order as AddLinkInternal: the browsable-link service, then a business logic
            // managed object, then the core object.
            bool relationToInstanceDataHasBeenDeleted = false;

            if (sourceObject is IServiceProvider)
            {
                ISupportIBrowsableLinks iBrowLinkSupport = ((IServiceProvider)sourceObject).GetService(typeof(ISupportIBrowsableLinks)) as ISupportIBrowsableLinks;
                if (iBrowLinkSupport != null)
                {
                    if (iBrowLinkSupport.CanHandleLink(relationName))
                    {
                        if (targetObject is IBrowsable)
                        {
                            IBrowsable browsableTargetObject = (IBrowsable)targetObject;
                            iBrowLinkSupport.RemoveLink(relationName, browsableTargetObject);
                            commandResult.ReturnCode = CommandReturnCodes.Handled;
                            relationToInstanceDataHasBeenDeleted = true;
                        }
                    }
                }
            }

            if (!relationToInstanceDataHasBeenDeleted)
            {
                if (sourceObject is IBusinessLogicManagedObject)
                {
                    // The source is a business logic managed object. 
                    bool succeeded = ((IBusinessLogicManagedObject)sourceObject).RemoveLink(relationName, targetObject, sourceObject);
                    if (succeeded)
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Handled;
                    }
                    else
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The targetObject could not be deleted from the the relation \"" + relationName + "\" of the object \"" + sourceObject + "\"...");
                    }
                    return;
                }
                else
                {
                    Siemens.Automation.ObjectFrame.ICoreObject sourceCoreObject = sourceObject as Siemens.Automation.ObjectFrame.ICoreObject;
                    if (null == sourceCoreObject)
                    {
                        if (sourceObject is IHmiObject)
                        {
                            sourceCoreObject = ((IHmiObject)sourceObject).CoreObject;
                        }
                    }
                    if (null != sourceCoreObject)
                    {
                        Siemens.Automation.ObjectFrame.ICoreObject targetCoreObject = targetObject as Siemens.Automation.ObjectFrame.ICoreObject;
                        if (null == targetCoreObject)
                        {
                            if (targetObject is IHmiObject)
                            {
                                targetCoreObject = ((IHmiObject)targetObject).CoreObject;
                            }
                        }
                        // A target that cannot be turned into a core object leaves the result
                        // Unknown.
                        if (null != targetCoreObject)
                        {
                            // The source is a core object. 
                            try
                            {
                                // The core way passes the relation name directly, with no lookup
                                // of relation metadata or cardinality.
                                sourceCoreObject.RemoveLink(relationName, targetCoreObject);
                                commandResult.ReturnCode = CommandReturnCodes.Handled;
                            }
                            catch (ArgumentException ex)
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Error;
                                commandResult.ReturnValue = ex;
                            }
                        }
                    }
                }
            }
        }

        private object GetIHmiObjectOrIBlmoFromObject_ForCallMethod(object myObject)
        {
            object myObjectTargetObject = null;
            // The type checks run in order, so an object that is both an IHmiObject and a core
            // object is treated as an IHmiObject and its BaseHmiObject is used. Any other kind of
            // object gives null, which leaves the method call Unknown.
            if (myObject is IHmiObject)
            {
                myObjectTargetObject = ((IHmiObject)myObject).BaseHmiObject;
            }
            else if (myObject is Siemens.Automation.ObjectFrame.ICoreObject)
            {
                myObjectTargetObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)myObject);
            }
            else if (myObject is IBusinessLogicManagedObject)
            {
                myObjectTargetObject = myObject;
            }
            else if (myObject is IServiceProvider)
            {
                myObjectTargetObject = ((IServiceProvider)myObject).GetService(typeof(IBusinessLogicManagedObject)) as IBusinessLogicManagedObject;
            }

            return myObjectTargetObject;
        }

        private CommandResult DoHmiCommandCallMethod(ICommand command, string methodName)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // methodName is the last fragment of the id. It is empty for an id ending in a dot,
            // such as "Hmi.", and then the result stays Unknown, as it does for a command without
            // objects.
            if (null != methodName && methodName.Length > 0)
            {
                if (command.CommandObjects.Count > 0)
                {

                    Siemens.Automation.ObjectFrame.ICoreObject iCoreObject = command.CommandObjects[0] as Siemens.Automation.ObjectFrame.ICoreObject;
                    // Template references are skipped and reported as Handled, so a batch is not failed
                    // by them.
                    if ((iCoreObject != null) && iCoreObject.IsTRef == true)
                    {
                        // We have a template obejct as impacted objects in the command. 
                        // This could caused by a SpecialExceutionArgument containing a Relation to a Template object.
                        // These are currently not relevant in the business logic. So skipping is supported. 
                        ret.ReturnValue = null;
                        ret.ReturnCode = CommandReturnCodes.Handled;
                        return ret;
                    }

                    object myObject = GetIHmiObjectOrIBlmoFromObject_ForCallMethod(command.CommandObjects[0]);
                    if (null != myObject)
                    {
                        object[] myMethodParameterObjects;

                        // When a "Parameters" dictionary is present, its values become the method
                        // arguments in the dictionary's enumeration order, and its keys are
                        // ignored.
                        IDictionary callMethodParametersDictionary = command.Arguments["Parameters"] as IDictionary;
                        if (null != callMethodParametersDictionary)
                        {
                            myMethodParameterObjects = (new ArrayList(callMethodParametersDictionary.Values)).ToArray();
                        }
                        else
                        {
                            // the old method, for backward compatibility reasons. 
                            List<object> lParameters = new List<object>();
                            // Otherwise every argument is passed in argument order, except the
                            // four control keys. Example: arguments ViewId, X=1, Y=2 give the
                            // parameters [1, 2]. Every key must be a string, because each one is
                            // cast to string.
                            for (int i = 0; i != command.Arguments.Count; ++i)
                            {
                                DictionaryEntry item = command.Arguments[i];
                                if (((string)item.Key) == "ViewId") { continue; }
                                if (((string)item.Key) == "IsTransactionBoundary") { continue; }
                                if (((string)item.Key) == "AccessRights") { continue; }
                                if (((string)item.Key) == "SuppressUndoLocationRestore") { continue; }

                                lParameters.Add(item.Value);
                            }
                            myMethodParameterObjects = lParameters.ToArray();

                        }
                        // The number and types of the parameters must fit the public method found
                        // by name; CallMethodInternal turns a mismatch into an Error result.
                        CallMethodInternal(myObject, methodName, myMethodParameterObjects, ref ret);
                    }
                }
            }
            return ret;
        }

        public override TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // The default value announces no undo support. CanUndo is reported only while
            // m_supportUndo is true, and a re-entrant batch execution turns that flag off.
            TargetUndoBehavior undoFlags = default(TargetUndoBehavior);

            if (m_supportUndo == true)
            {
                undoFlags = TargetUndoBehavior.CanUndo;
            }
            return undoFlags;
        }

        /// <summary>
        /// Tests whether the dispatcher could handle the given command.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true if this dispatcher can handle the command.</returns>
        public override bool IsResponsible(ICommand command)
        {
            bool ret = false;
            if (null != command)
            {
                // Accepted ids are the batch id, exactly one of the seven Common ids, or any id
                // whose first dot-separated fragment is "Hmi". Execute(ICommand) routes every
                // "Common." id, but other "Common." ids are not claimed here.
                if (command.CommandID == s_HmiBusinessLogicDataServiceCommandId)
                {
                    ret = true;
                }
                else
                {
                    foreach (string item in s_KnownCommonCommands)
                    {
                        if (item.Equals(command.CommandID))
                        {
                            ret = true;
                            break;
                        }
                    }

                    if (!ret)
                    {
                        string[] fragments = command.CommandID.Split('.');
                        if (fragments.Length > 0)
                        {
                            if (fragments[0].Equals("Hmi"))
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        #region Internal methods

        private void ResetInternal()
        {
            // Also restores both flags, so the next batch starts with undo enabled and is not
            // marked as re-entrant.
            this.m_hmiBusinessLogicDataServiceCommand = null;
            m_isInCommandExecution = false;
            m_supportUndo = true;
        }

        private void CreateOrAddToDeleteHmiObjectsCommand(ArrayList hmiObjects)
        {
            // Consecutive deletions share one inner command, and a deletion after another kind of
            // request starts a new one. Example: delete A, delete B, set a property of X, delete C
            // gives three inner commands: delete(A, B), set(X), delete(C).
            ICommand innerCommand = GetLastInnerCommandIfCommandIdMatchesOrCreateANewOneIfNot(s_DeleteHmiObjectCommandId);
            // The inner command may have been created with null objects, so its list may have to
            // be created here.
            if (innerCommand.CommandObjects == null)
            {
                innerCommand.CommandObjects = new ArrayList();
            }
            foreach (object hmiObject in hmiObjects)
            {
                innerCommand.CommandObjects.Add(hmiObject);
            }
        }

        /// <summary>
        /// Unlike the other queueing helpers, this never reuses the last inner command: every call
        /// appends a fresh create command whose arguments carry the request.
        /// InvalidOperationException is thrown when no batch can be built, for example when there
        /// is no command processor.
        /// </summary>
        private ArrayList CreateOrAddToCreateHmiObjectsCommand(Type hmiObjectType,
                                                                string name,
                                                                string subtype,
                                                                IDictionary initData,
                                                                HmiObjectHandle parent,
                                                                bool returnBase,
                                                                int count)
        {
            ArrayList ret = null;
            bool succeeded = false;
            // Reading the property creates the batch on first use.
            if (null != HmiBusinessLogicDataServiceCommand)
            {
                ICommand cmd = CommandProcessor.CreateCommand(s_CreateHmiObjectCommandId, (IList)null, (NameObjectCollection)null, this);
                if (null != cmd)
                {
                    this.m_hmiBusinessLogicDataServiceCommand.CommandObjects.Add(cmd);
                    // DoCreateHmiObjectCommand reads these keys back by name, so they must stay in
                    // step with the cases of its switch.
                    cmd.Arguments.Add("Type", hmiObjectType);
                    cmd.Arguments.Add("Name", name);
                    cmd.Arguments.Add("InitData", initData);
                    cmd.Arguments.Add("Subtype", subtype);
                    cmd.Arguments.Add("Parent", parent);
                    cmd.Arguments.Add("ReturnBase", returnBase);
                    cmd.Arguments.Add("Count", count);

                    // Specialoption to get the created object with no need to execute the parent command. 
                    cmd.CommandResult = new CommandResult(CommandReturnCodes.Unknown, new ArrayList(count));
                    // The list is empty when returned. When the batch runs,
                    // DoCreateHmiObjectCommand appends the created objects to the list held in
                    // this inner command's result. A negative count makes the ArrayList
                    // constructor above throw ArgumentOutOfRangeException.
                    ret = (ArrayList)cmd.CommandResult.ReturnValue;

                    succeeded = true;
                }
            }

            if (!succeeded)
            {
                throw new InvalidOperationException("Creation of CreateHmiObjectCommand failed...");
            }

            return ret;
        }

        private ICommand GetLastInnerCommandIfCommandIdMatchesOrCreateANewOneIfNot(string commandId)
        {
            // Returns a command, that is nested in m_hmiBusinessLogicDataServiceCommad.
            ICommand innerCommand = null;
            if (null != HmiBusinessLogicDataServiceCommand)
            {
                // An empty batch skips straight to creating the first inner command.
                if (m_hmiBusinessLogicDataServiceCommand.CommandObjects.Count > 0)
                {
                    innerCommand = m_hmiBusinessLogicDataServiceCommand.CommandObjects[m_hmiBusinessLogicDataServiceCommand.CommandObjects.Count - 1] as ICommand;
                    if (null == innerCommand)
                    {
                        // Every entry of the batch is expected to be an ICommand; anything else in
                        // the last slot raises this exception.
                        throw new ArgumentException("No command in the command queue.");
                    }

                    // A different id starts a new inner command appended behind the others, which
                    // keeps the overall order of requests.
                    if (innerCommand.CommandID != commandId)
                    {
                        innerCommand = null;
                    }
                }

                if (null == innerCommand)
                {
                    innerCommand = CommandProcessor.CreateCommand(commandId, (IList)null, (NameObjectCollection)null, this);
                    m_hmiBusinessLogicDataServiceCommand.CommandObjects.Add(innerCommand);
                }
            }

            if (null == innerCommand)
            {
                // Reached only when the HmiBusinessLogicDataServiceCommand property returned null,
                // which happens when there is no command processor.
                throw new InvalidOperationException("Can not create inner command without top level command.");
            }

            return innerCommand;
        }

        /// <summary>
        /// In a set-property inner command, CommandObjects and Arguments run in parallel: the
        /// object at index i pairs with the argument entry at index i, keyed by that object's
        /// handle string and holding its NameObjectCollection. The last pair is reused only when
        /// the same object instance is queued again directly after itself.
        /// </summary>
        private NameObjectCollection GetPropertyValueCollectionIfObjectMatchesOrCreateANewOneIfNot(ICommand innerCommand, object hmiObjectOrComponent)
        {
            NameObjectCollection ret = null;
            if (null != innerCommand)
            {
                if (innerCommand.CommandObjects == null)
                {
                    innerCommand.CommandObjects = new ArrayList();
                }
                if (innerCommand.CommandObjects.Count > 0)
                {
                    // Because the first command in this.m_hmiBusinessLogicDataServiceCommand is a command to put in the group command,
                    // the position for the NameObjectCollection must be commandCount - 1.
                    object comparison = innerCommand.CommandObjects[innerCommand.CommandObjects.Count - 1];
                    // This is a reference comparison, so a different wrapper around the same
                    // HmiObject starts a new pair.
                    if ((null != comparison) && (comparison == hmiObjectOrComponent))
                    {
                        ret = innerCommand.Arguments[innerCommand.CommandObjects.Count - 1].Value as NameObjectCollection;
                    }
                }

                if (null == ret)
                {
                    // A new pair is appended. When no IHmiObject can be found, the method returns
                    // null and the caller throws ArgumentException.
                    innerCommand.CommandObjects.Add(hmiObjectOrComponent);

                    IHmiObject hmiObject = GetHmiObjectFromHmiObjectOrComponent(hmiObjectOrComponent);
                    if (null != hmiObject)
                    {
                        // The property value collection have the handle of the object as its key.
                        ret = new NameObjectCollection();
                        innerCommand.Arguments.Add(hmiObject.Handle.ToString(), ret);
                    }

                }
            }
            return ret;
        }

        private void CreateOrAddToSetPropertyCommand(object hmiObjectOrComponent, string propertyName, object newValue)
        {
            ICommand innerCommand = GetLastInnerCommandIfCommandIdMatchesOrCreateANewOneIfNot(s_SetHmiObjectPropertyCommandId);

            NameObjectCollection innerCommandHmiObjectProperties = this.GetPropertyValueCollectionIfObjectMatchesOrCreateANewOneIfNot(innerCommand, hmiObjectOrComponent);

            if (null == innerCommandHmiObjectProperties)
            {
                throw new ArgumentException("Could not get PropertyValueCollection for this argument.", "hmiObjectOrComponent");
            }

            // Setting the same property twice in a row replaces the value instead of adding
            // another entry. Example: Width=10 then Width=20 on the same object keeps only
            // Width=20. Width=10, Height=5, Width=20 keeps all three, applied in that order, so
            // Width still ends at 20.
            if (innerCommandHmiObjectProperties.Count > 0 && innerCommandHmiObjectProperties.AllKeys[innerCommandHmiObjectProperties.Count - 1] == propertyName)
            {
                innerCommandHmiObjectProperties.Remove(innerCommandHmiObjectProperties.Count - 1);
            }

            innerCommandHmiObjectProperties.Add(propertyName, newValue);
        }

        private void CreateOrAddToSetPropertyCommand(object hmiObjectOrComponent, NameObjectCollection propertyValueCollection)
        {
            ICommand innerCommand = GetLastInnerCommandIfCommandIdMatchesOrCreateANewOneIfNot(s_SetHmiObjectPropertyCommandId);

            // The property value collection have the handle of the object as its key.
            if (innerCommand.CommandObjects == null)
            {
                innerCommand.CommandObjects = new ArrayList();
            }
            innerCommand.CommandObjects.Add(hmiObjectOrComponent);

            IHmiObject hmiObject = GetHmiObjectFromHmiObjectOrComponent(hmiObjectOrComponent);
            if (null == hmiObject)
            {
                throw new ArgumentException("Could not get HmiObject from this argument.", "hmiObjectOrComponent");
            }

            // The key is the handle's string form, which DoSetHmiObjectPropertyCommand matches
            // against when the batch runs.
            innerCommand.Arguments.Add(hmiObject.Handle.ToString(), propertyValueCollection);
        }

        private IHmiObject GetHmiObjectFromHmiObjectOrComponent(object hmiObjectOrComponent)
        {
            // Besides an IHmiObject itself, a component whose site is an IUtahSite yields that
            // site's HmiObject; anything else gives null.
            IHmiObject hmiObject = hmiObjectOrComponent as IHmiObject;
            if (null == hmiObject)
            {
                IComponent myComponent = hmiObjectOrComponent as System.ComponentModel.IComponent;
                if (null != myComponent)
                {
                    IUtahSite utahSite = myComponent.Site as IUtahSite;
                    if (null != utahSite)
                    {
                        hmiObject = utahSite.HmiObject;
                    }
                }
            }
            return hmiObject;
        }

        private CommandResult ExecuteHmiBusinessLogicDataServiceCommand()
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // With no command processor, or nothing queued, Unknown is returned and nothing runs.
            if (null != CommandProcessor && null != m_hmiBusinessLogicDataServiceCommand)
            {
                // A call arriving while a batch is already executing sets m_supportUndo to false,
                // and GetUndoBehavior then reports that for the running commands.
                if (this.m_isInCommandExecution)
                {
                    // We cannot use the undo engine, the command references ourself.
                    m_supportUndo = false;
                }
                else
                {
                    // As long as the m_supportUndo is not set to false by command execution, undo will be enabled. 
                    m_isInCommandExecution = true;
                    m_supportUndo = true;
                }

                // Because we can include this dispatcher himself, we must do the following trick.
                // Else a endless loop cold be generated.
                ICommand myCommandObject = m_hmiBusinessLogicDataServiceCommand;
                // Clearing the field before executing means any queueing done during execution
                // builds a new batch instead of appending to the one being run.
                m_hmiBusinessLogicDataServiceCommand = null;
                try
                {
                    ret = CommandProcessor.Execute(myCommandObject).CommandResult;
                }
                finally
                {
                    // The batch is put back afterwards, so it is still queued when this method
                    // returns; Execute(bool) then clears it in its finally block.
                    m_hmiBusinessLogicDataServiceCommand = myCommandObject;
                    m_isInCommandExecution = false;
                }
            }
            return ret;
        }

        private CommandResult DoHmiBusinessLogicDataServiceCommand(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);

            // A batch whose object list is null or empty reports Unknown, which Execute(bool)
            // turns into false.
            if (null != command.CommandObjects)
            {
                if (command.CommandObjects.Count > 0)
                {
                    ret = new CommandResult(CommandReturnCodes.Handled);
                    CommandResult myCommandResult = ret;
                    // Every inner command runs even after an earlier one fails. The batch result
                    // keeps the code and value of the last failing inner command, and starts as
                    // Handled.
                    foreach (object item in command.CommandObjects)
                    {
                        // Entries that are not ICommand are skipped. A nested batch id recurses
                        // into this method, so batches can contain batches.
                        if (item is ICommand)
                        {
                            string commandId = ((ICommand)item).CommandID;
                            if (commandId == s_SetHmiObjectPropertyCommandId)
                            {
                                myCommandResult = DoSetHmiObjectPropertyCommand((ICommand)item);
                            }
                            else if (commandId == s_CreateHmiObjectCommandId)
                            {
                                myCommandResult = DoCreateHmiObjectCommand((ICommand)item);
                            }
                            else if (commandId == s_DeleteHmiObjectCommandId)
                            {
                                myCommandResult = DoDeleteHmiObjectCommand((ICommand)item);
                            }
                            else if (commandId == s_HmiBusinessLogicDataServiceCommandId)
                            {
                                myCommandResult = DoHmiBusinessLogicDataServiceCommand((ICommand)item);
                            }

                            // An unknown inner command id leaves myCommandResult at its previous
                            // value, so it repeats the result of the previous inner command, or Handled
                            // when it is the first.
                            if (myCommandResult.ReturnCode != CommandReturnCodes.Handled)
                            {
                                ret.ReturnCode = myCommandResult.ReturnCode;
                                ret.ReturnValue = myCommandResult.ReturnValue;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        private CommandResult DoDeleteHmiObjectCommand(ICommand command)
        {
            // An empty delete inner command, such as DeleteHmiObjects produces for an empty list,
            // stays Unknown here, and the batch loop then records Unknown as the batch result.
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);
            if (null != command.CommandObjects)
            {
                if (command.CommandObjects.Count > 0)
                {
                    this.DeleteHmiObjectInternal(command.CommandObjects, ref ret);
                }
            }
            return ret;
        }

        private CommandResult DoCreateHmiObjectCommand(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);
            if (command.Arguments.Count > 0)
            {
                Type type = null;
                string name = null;
                IDictionary<string, object> initData = null;
                string subtype = null;
                // These defaults apply to keys that are absent: the parent starts as the empty
                // handle and the count as 1.
                Object parent = HmiObjectHandle.Empty;
                bool returnBase = false;
                int count = 1;
                bool? makeUnique = null;
                try
                {
                    // Keys and values are read as parallel arrays, so each argument is visited
                    // once; keys with no case below are ignored.
                    string[] allKeys = command.Arguments.AllKeys;
                    object[] allValues = (object[])command.Arguments.AllValues;
                    for (int i = 0; i < allKeys.Length; i++)
                    {
                        string key = allKeys[i];
                        object value = allValues[i];
                        switch (key)
                        {
                            case "Type": type = (Type)value; break;
                            case "Name": name = value == null ? null : (string)value; break;
                            case "InitData":
                                // A non-generic IDictionary is copied into a new generic
                                // dictionary, and its keys must be strings.
                                initData = value as IDictionary<string, object>;
                                if (initData == null && value != null)
                                {
                                    initData = new Dictionary<string, object>();
                                    foreach (DictionaryEntry entry in (IDictionary)value)
                                    {
                                        initData.Add((string)entry.Key, entry.Value);
                                    }
                                }
                                break;
                            case "Subtype": subtype = value == null ? null : (string)value; break;
                            // The parent is reduced to a handle where possible. A core object
                            // without an HMI base object is kept as it is, and
                            // CreateHmiObjectsInternal then takes its handle through
                            // GetHandleFromCoreObject.
                            case "Parent":
                                if (value is HmiObjectHandle)
                                {
                                    parent = (HmiObjectHandle)value;
                                }
                                else if (value is IHmiObject)
                                {
                                    parent = ((IHmiObject)value).Handle;
                                }
                                else if (value is Siemens.Automation.ObjectFrame.ICoreObject)
                                {
                                    IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)value);
                                    if (hmiObject != null)
                                    {
                                        parent = hmiObject.Handle;
                                    }
                                    else
                                    {
                                        parent = value;
                                    }
                                }
                                break;
                            case "ReturnBase": returnBase = (bool)value; break;
                            case "Count": count = (int)value; break;
                            case "MakeUnique": makeUnique = (bool)value; break;

                        }
                    }
                }
                catch (InvalidCastException ex)
                {
                    // A value of the wrong type for its key becomes an ArgumentException that is
                    // thrown, not returned as an Error result.
                    throw new ArgumentException("Wrong argument within the CreateHmiObject command", ex);
                }

                // returnBase stays false when the key is absent, but queued creates always include
                // it.
                ArrayList createdTarget = CreateHmiObjectsInternal(type, name, initData, subtype, parent, makeUnique, returnBase, count, ref ret);
                if (ret.ReturnCode == CommandReturnCodes.Handled)
                {
                    // A result list is attached only if none exists. Queued creates already carry
                    // the list that was handed to the caller, so the created objects are appended
                    // to that list.
                    if (command.CommandResult.ReturnValue == null)
                    {
                        command.CommandResult = new CommandResult(CommandReturnCodes.Unknown, new ArrayList(count));
                    }
                    // Store the returned values into the command itself for custom callback definitions.
                    ((ArrayList)command.CommandResult.ReturnValue).AddRange(createdTarget);
                }
            }
            return ret;
        }

        private CommandResult DoSetHmiObjectPropertyCommand(ICommand command)
        {
            CommandResult ret = new CommandResult(CommandReturnCodes.Unknown);
            // The entries follow the queue order, and an object queued again after another one has
            // a further entry under the same handle, so each object takes the next one under its handle.
            int nextArgument = 0;

            // Objects that are null or yield no IHmiObject are skipped. A core object is replaced
            // by its HMI base object, and the properties are then written to that base object.
            foreach (object item in command.CommandObjects)
            {
                object obj = item;

                if (null != obj)
                {
                    IHmiObject hmiObject = GetHmiObjectFromHmiObjectOrComponent(obj);
                    if (null == hmiObject)
                    {
                        Siemens.Automation.ObjectFrame.ICoreObject coreObject = obj as Siemens.Automation.ObjectFrame.ICoreObject;
                        if (null != coreObject)
                        {
                            hmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(coreObject);
                            obj = hmiObject;
                        }
                    }

                    if (null != hmiObject)
                    {
                        NameObjectCollection hmiObjectProperties = null;
                        // Example: objects [A, B, A] with arguments [hA:{Width}, hB:{Height},
                        // hA:{Left}]. A takes entry 0 and nextArgument becomes 1. B finds entry 1.
                        // The second A searches from 2 and finds entry 2 instead of reusing entry
                        // 0.
                        for (int arg = nextArgument; arg < command.Arguments.Count && null == hmiObjectProperties; arg++)
                        {
                            if ((string)command.Arguments[arg].Key == hmiObject.Handle.ToString())
                            {
                                hmiObjectProperties = command.Arguments[arg].Value as NameObjectCollection;
                                nextArgument = arg + 1;
                            }
                        }

                        if (null != hmiObjectProperties)
                        {
                            // The result is Handled only if some object has a property collection;
                            // otherwise it stays Unknown. The first failing property stops the
                            // rest for that object, but later objects are still processed; the
                            // result keeps the first failure.
                            CommandResult objectResult = new CommandResult(CommandReturnCodes.Handled);
                            for (int idx = 0; idx < hmiObjectProperties.Count; idx++)
                            {
                                DictionaryEntry pic = hmiObjectProperties[idx];
                                SetHmiObjectPropertyInternal(obj, (string)pic.Key, pic.Value, ref objectResult);
                                if (objectResult.ReturnCode != CommandReturnCodes.Handled)
                                {
                                    break;
                                }
                            }
                            if (ret.ReturnCode == CommandReturnCodes.Unknown || ret.ReturnCode == CommandReturnCodes.Handled)
                            {
                                ret = objectResult;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Delete hmi objects without executing the command.
        /// </summary>
        /// <param name="myObjects">The objects, that should be deleted.</param>
        /// <exception cref="ArgumentException">If the hmi object could not be deleted.</exception>
        private void DeleteHmiObjectInternal(IEnumerable myObjects, ref CommandResult commandResult)
        {
            // An empty sequence leaves the result Handled. Every object is attempted even after a
            // failure, and each failure overwrites ReturnValue, so the last failure is the one
            // reported.
            commandResult.ReturnCode = CommandReturnCodes.Handled;
            foreach (Object myObject in myObjects)
            {
                IHmiObject myHmiObject = null;
                IBusinessLogicManagedObject myBlmObject = null;
                // A core object is handled through its HMI base object. If it has none, it reaches
                // the final else and is reported as neither kind.
                if (myObject is Siemens.Automation.ObjectFrame.ICoreObject)
                {
                    myHmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)myObject);
                }
                else if (myObject is IHmiObject)
                {
                    myHmiObject = (IHmiObject)myObject;
                }
                else if (myObject is IBusinessLogicManagedObject)
                {
                    myBlmObject = (IBusinessLogicManagedObject)myObject;
                }

                if (null != myHmiObject)
                {
                    // A IHmiObject in the DOM. 
                    if (false == myHmiObject.IsUndeletable)
                    {
                        myHmiObject.Delete();
                    }
                    else
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The HmiObject: \"" + myHmiObject + "\" could not be deleted, cause its undeletable...");
                    }
                }
                else if (null != myBlmObject)
                {
                    // A IBusinessLogicManagedObject in the story. 
                    if (false == myBlmObject.IsUndeletable)
                    {
                        myBlmObject.Delete();
                    }
                    else
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The BusinessLogicManagedObject: \"" + myBlmObject + "\" could not be deleted, cause its undeletable...");
                    }
                }
                else
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = new ArgumentException("The object that should be deleted is neither an HmiObject nor an BusinessLogicManagedObject...");
                }
            }
        }

        /// <summary>
        /// Creates a hmi object without executing the command.
        /// </summary>
        /// <param name="hmiObjectType">The type of the hmi object, that should be created.</param>
        /// <param name="name">The name of the hmi object, that should be created.</param>
        /// <param name="subtype">The subtype of the hmi object, that should be created.</param>
        /// <param name="initData">The IDictionary, that have the name of the property as key, and the value, as the value of the IDictionary.</param>
        /// <param name="parent">The parent of the hmi object, that should be created.</param>
        /// <param name="returnBase">Returns a HmiObject if its true, else it returns a IBusinessLogicManagedObject.</param>
        /// <param name="count">The number of objects, that should be created.</param>
        /// <returns>The created hmi object.</returns>
        private ArrayList CreateHmiObjectsInternal(Type hmiObjectType, string name, IDictionary<string, object> initData, string subtype, object parent, bool? makeUnique, bool returnBase, int count, ref CommandResult commandResult)
        {
            // The capacity is count, so a negative count makes this constructor throw
            // ArgumentOutOfRangeException.
            ArrayList newObjectList = new ArrayList(count);
            // The manager is looked up by the requested type first and, failing that, by the type
            // HmiObjectFactory maps it to.
            HmiObjectManager manager = HmiContext.ManagerHost[hmiObjectType] as HmiObjectManager;
            HmiObjectHandle handleParent = HmiObjectHandle.Empty;
            bool ok = false;
            bool relativeObject = false;
            string instanceName = string.Empty;

            if (manager == null && this.HmiObjectFactory != null)
            {
                Type resolvedType = HmiObjectFactory.GetHmiType(hmiObjectType);

                if (resolvedType != null)
                {
                    manager = HmiContext.ManagerHost[resolvedType] as HmiObjectManager;
                }
            }

            if (null != manager)
            {
                // it it is a manager, it must be a Hmiobject
                ok = true;
                // With a manager, the parent must resolve to a handle: a handle, an IHmiObject, a
                // core object, or the special case below. Any other parent clears ok, and creation
                // falls back to the business-logic factory path.
                if (parent is HmiObjectHandle)
                {
                    handleParent = (HmiObjectHandle)parent;
                }
                else if (parent is IHmiObject)
                {
                    handleParent = ((IHmiObject)parent).Handle;
                }
                else if (parent is Siemens.Automation.ObjectFrame.ICoreObject)
                {
                    handleParent = HmiObjectConstants.GetHandleFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)parent);
                }
                else if ((hmiObjectType.Name == typeof(Siemens.Welrator.Hmi.Utah.Curve.HmiCurveData).Name)
                         && (parent is BusinessLogicManagedObject)
                         && (parent is IPropertyAdapter))
                {
                    // This case needs a type whose Name equals that of HmiCurveData (compared by
                    // simple name only) and a parent that is both a BusinessLogicManagedObject and
                    // an IPropertyAdapter. The parent's PropertyValue string names an instance,
                    // which the parent's HmiParent resolves through IHmiInstanceAccess; the
                    // resolved object's handle becomes the parent. A failure at either step clears
                    // ok.
                    instanceName = (parent as IPropertyAdapter).PropertyValue as String;
                    IHmiInstanceAccess instanceAccess = (parent as BusinessLogicManagedObject).HmiParent as IHmiInstanceAccess;
                    if (instanceAccess != null)
                    {
                        string binding;
                        IHmiObject binObject;
                        instanceAccess.GetInstanceSpecificObject(instanceName, out binObject, out binding);
                        if (binObject != null)
                        {
                            handleParent = binObject.Handle;
                            relativeObject = true;
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        ok = false;
                    }
                }
                else
                {
                    ok = false;
                }
            }

            if (ok)
            {
                commandResult.ReturnCode = CommandReturnCodes.Handled;
                // A count of 0 creates nothing and still reports Handled. A null result from the
                // manager stops the loop with Error, and objects created before it stay in the
                // returned list.
                for (int i = 0; i < count; i++)
                {
                    // A new parameter object is built on each pass, and MakeUnique is set only
                    // when the caller supplied a value.
                    CreateHmiObjectParameterObject paramObj = new CreateHmiObjectParameterObject(name, subtype, initData, returnBase);
                    if (makeUnique.HasValue)
                    {
                        paramObj.MakeUnique = makeUnique.Value;
                    }
                    IHmiObject hmiObject = manager.CreateHmiObject(handleParent, paramObj);
                    if (null == hmiObject)
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("The HmiObject: \"" + name + "\" of type \"" + hmiObjectType + "\" with the parent \"" + handleParent + "\" could not be created...");
                        break;

                    }
                    newObjectList.Add(hmiObject);

                    // Objects created under an instance-specific parent are also registered with
                    // an ExpandoBasedCollection built over the parent's HmiParent core object and
                    // the instance name.
                    if (relativeObject)
                    {
                        HmiObject myHmiObject = (parent as BusinessLogicManagedObject).HmiParent as HmiObject;
                        if (myHmiObject != null)
                        {
                            Siemens.Welrator.Hmi.Utah.Common.Base.Collections.ExpandoBasedCollection expandoBasedCollection = new Siemens.Welrator.Hmi.Utah.Common.Base.Collections.ExpandoBasedCollection(
                                myHmiObject.CoreObject.GetAttributeSet(typeof(Siemens.Welrator.Hmi.Utah.GraphX.IHmiScreenItemExpandoReferencesAttributes)) as Siemens.Automation.ObjectFrame.IGenericAttributeSet, instanceName);

                            expandoBasedCollection.ObjectInserted(null, true, hmiObject.CoreObject);
                        }
                    }
                }
            }
            else
            {
                // Without a usable manager, the parent's IBusinessLogicManagedObjectFactory
                // creates the objects. The name is not passed to it, and the array it returns is
                // added to the list as it is.
                if (parent is IServiceProvider)
                {
                    // If the type is not a manager, it could be something stored in the story. 
                    IBusinessLogicManagedObjectFactory actionObjectsCreator = ((IServiceProvider)parent).GetService(typeof(IBusinessLogicManagedObjectFactory)) as IBusinessLogicManagedObjectFactory;
                    if (null != actionObjectsCreator)
                    {
                        object[] objectListe = actionObjectsCreator.CreateBusinessLogicManagedObjects(hmiObjectType, subtype, initData, count);
                        newObjectList.AddRange(objectListe);
                        commandResult.ReturnCode = CommandReturnCodes.Handled;
                    }
                    else
                    {
                        commandResult.ReturnCode = CommandReturnCodes.Error;
                        commandResult.ReturnValue = new ArgumentException("Cannot get IBusinessLogicManagedObjectManager...");
                    }
                }
                else
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = new ArgumentException("Objecttype is not supported:\"" + hmiObjectType + "\"...");
                }
            }
            return newObjectList;
        }

        private void SetHmiObjectPropertyInternal(object hmiObjectOrComponent, string propertyName, object newValue, ref CommandResult commandResult)
        {
            // Bad input sets an Error result and returns instead of throwing.
            if (null == hmiObjectOrComponent)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("hmiObjectOrComponent");
                return;
            }
            if (null == propertyName)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("propertyName");
                return;
            }
            if (propertyName.Length == 0)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("poroertyName must not be string.Empty");
                return;
            }

            if (hmiObjectOrComponent is Siemens.Automation.ObjectFrame.ICoreObject)
            {
                // A core object is replaced by its HMI object before the interface checks below;
                // this uses GetHmiObjectFromCoreObject, not the base-object lookup used elsewhere
                // in this class.
                hmiObjectOrComponent = HmiObjectConstants.GetHmiObjectFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)hmiObjectOrComponent);
            }

            if (hmiObjectOrComponent is IPropertyAccess)
            {
                IPropertyAccess myInstance = null;
                if (hmiObjectOrComponent is IHmiObject)
                {
                    // A dotted name on an IHmiObject is written straight through its
                    // IPropertyContainer adapter with SetValueWithoutCommand. This skips the
                    // CanWrite and validity checks and always reports Handled with the new value.
                    if (propertyName.Contains("."))
                    {
                        IPropertyContainer container = (IPropertyContainer)((IServiceProvider)hmiObjectOrComponent).GetService(typeof(IPropertyContainer));
                        container[propertyName].SetValueWithoutCommand(newValue);
                        commandResult.ReturnCode = CommandReturnCodes.Handled;
                        commandResult.ReturnValue = newValue;
                        return;
                    }
                    else
                    {
                        // Depending on the engineering state, this is the base object's
                        // StorageDefaultsInstanceProxy or the object itself. It can be null, and
                        // then nothing below sets the result, so it keeps the value the caller
                        // passed in.
                        myInstance = GetPropertyAccessObject((IHmiObject)hmiObjectOrComponent);
                    }
                }
                else
                {

                    myInstance = (IPropertyAccess)hmiObjectOrComponent;
                }

                if (null != myInstance)
                {
                    HmiMultiLanguageString possibleErrorReason;
                    // Validity is checked only when the object's engineering state is in internal
                    // macro mode. In that mode the instance must also implement IPropertyValid,
                    // for the cast below.
                    bool shouldCheckValidity = this.CheckValidity(myInstance);

                    if (myInstance.CanWrite(propertyName, newValue, shouldCheckValidity, out possibleErrorReason, ValidationScenario.InvalidReasonRequired))
                    {
                        if (!shouldCheckValidity || ((IPropertyValid)myInstance).IsValid(propertyName, newValue, out possibleErrorReason))
                        {
                            // Successfull stores the new value as the result. PropertyNotExist,
                            // ReadOnly and any other result each become an Error with their own
                            // message.
                            PropertyResults result = myInstance.SetProperty(propertyName, newValue);
                            if (PropertyResults.Successfull == result)
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Handled;
                                commandResult.ReturnValue = newValue;
                                return;
                            }

                            if (PropertyResults.PropertyNotExist == result)
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Error;
                                commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent + "\" does not exist");
                                return;
                            }

                            if (PropertyResults.ReadOnly == result)
                            {
                                commandResult.ReturnCode = CommandReturnCodes.Error;
                                commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent + "\" is read only");
                                return;
                            }

                            commandResult.ReturnCode = CommandReturnCodes.Error;
                            commandResult.ReturnValue = new ArgumentException("While accessing the property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent + "\" an error occurred: \"" + result + "\"");
                            return;
                        }
                    }
                    // Reached when CanWrite or IsValid rejects the value.
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent + "\" has an invalid value: \"" + newValue + "\"");
                    return;
                }
            }
            else if (hmiObjectOrComponent is IPropertyValid)
            {
                HmiMultiLanguageString possibleErrorReason;
                // For objects that only offer validation, a value that passes, or that needs no
                // check, is set through the reflection path below.
                if (!CheckValidity(hmiObjectOrComponent) || ((IPropertyValid)hmiObjectOrComponent).IsValid(propertyName, newValue, out possibleErrorReason))
                {
                    SetPropertyViaRelection(hmiObjectOrComponent, propertyName, newValue, ref commandResult);
                    return;
                }

                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("The property \"" + propertyName + "\" of the object \"" + hmiObjectOrComponent + "\" has an invalid value: \"" + newValue + "\"");
                return;
            }
            else
            {
                // The object is a DotNet object. 
                SetPropertyViaRelection(hmiObjectOrComponent, propertyName, newValue, ref commandResult);
            }
        }

        private void SetPropertyViaRelection(object changingObject, string propertyName, object newValue, ref CommandResult commandResult)
        {
            // Is there a existing property with the name param.
            PropertyDescriptor myProperty = TypeDescriptor.GetProperties(changingObject)[propertyName];

            // The property is found by exact name among the TypeDescriptor properties. Exceptions
            // thrown by SetValue, for example for a value of the wrong type, are not caught here.
            if (myProperty != null)
            {
                myProperty.SetValue(changingObject, newValue);
                commandResult.ReturnCode = CommandReturnCodes.Handled;
                return;
            }
            commandResult.ReturnCode = CommandReturnCodes.Error;
            commandResult.ReturnValue = new ArgumentException("The object \"" + changingObject + "\" has no property with the name \"" + propertyName + "\"...");
        }

        private IPropertyAccess GetPropertyAccessObject(IHmiObject hmiObject)
        {
            IPropertyAccess ret = null;
            // In internal macro mode, writes go to the base object's StorageDefaultsInstanceProxy.
            // Otherwise the IHmiObject is used only if it implements IPropertyAccess.
            if (IsExternalObjectModelCommand(hmiObject))
            {
                HmiObject baseObject = hmiObject.BaseHmiObject as HmiObject;

                if (baseObject != null)
                {
                    ret = baseObject.StorageDefaultsInstanceProxy as IPropertyAccess;
                }
            }
            else
            {
                ret = hmiObject as IPropertyAccess;
            }
            return ret;
        }

        private void CallMethodInternal(object methodObject, string methodName, object[] methodParameter, ref CommandResult commandResult)
        {
            if (null == methodObject)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("methodObject");
                return;
            }
            if (null == methodName)
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentNullException("methodName");
                return;
            }

            // Is there a existing method with the name methodName.
            MethodInfo methodInfo = methodObject.GetType().GetMethod(methodName);

            // GetMethod(string) finds only public methods by exact name and throws
            // AmbiguousMatchException when the name is overloaded; that exception is not among
            // those caught below.
            if (null != methodInfo)
            {
                try
                {
                    // The method's return value becomes the command result. An exception thrown
                    // inside the method arrives wrapped in TargetInvocationException and is stored
                    // as the result value.
                    commandResult.ReturnValue = methodInfo.Invoke(methodObject, methodParameter);
                    commandResult.ReturnCode = CommandReturnCodes.Handled;
                }
                catch (TargetException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
                catch (ArgumentException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
                catch (System.Reflection.TargetInvocationException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
                catch (System.Reflection.TargetParameterCountException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
                catch (MethodAccessException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
                catch (InvalidOperationException exception)
                {
                    commandResult.ReturnCode = CommandReturnCodes.Error;
                    commandResult.ReturnValue = exception;
                }
            }
            else
            {
                commandResult.ReturnCode = CommandReturnCodes.Error;
                commandResult.ReturnValue = new ArgumentException("\"" + methodName + "\" is not a valid Method on object \"" + methodObject + "\"");
            }
        }

        #endregion Internal methods

        #region Internal properties

        private ICommand HmiBusinessLogicDataServiceCommand
        {
            get
            {
                // The batch is created lazily, with an empty object list and the argument
                // RequiresInputValidation set to false. Without a command processor the property
                // returns null, which the queueing helpers turn into InvalidOperationException.
                if (null == m_hmiBusinessLogicDataServiceCommand && null != CommandProcessor)
                {
                    m_hmiBusinessLogicDataServiceCommand = CommandProcessor.CreateCommand(s_HmiBusinessLogicDataServiceCommandId, (IList)null, (NameObjectCollection)null, this);
                    m_hmiBusinessLogicDataServiceCommand.CommandObjects = new ArrayList();

                    m_hmiBusinessLogicDataServiceCommand.Arguments.Add("RequiresInputValidation", false);
                }
                return m_hmiBusinessLogicDataServiceCommand;
            }
        }
        private bool IsExternalObjectModelCommand(object refObject)
        {
            // True only when an engineering state is found for the object and it is in internal
            // macro mode; if no state is found, the result is false.
            Siemens.Automation.Openness.State.IEngineeringState engineeringState = GetEngineeringState(refObject);
            return engineeringState != null && engineeringState.InternalMacroMode;
        }

        private static Siemens.Automation.Openness.State.IEngineeringState GetEngineeringState(object refObject)
        {
            // Lookup order: an IHmiObject's context, then a core object's HMI context, then an
            // IServiceProvider's IContext or core object service, then a component sited in an
            // IUtahSite. For a core object with no HMI context, null is returned without trying
            // the later ways.
            if (refObject is IHmiObject)
            {
                return ((IHmiObject)refObject).Context.GetEngineeringState();
            }

            if (refObject is Siemens.Automation.ObjectFrame.ICoreObject)
            {
                IContext context = HmiObjectConstants.GetHmiContextFromCoreObject((Siemens.Automation.ObjectFrame.ICoreObject)refObject);

                if (context == null)
                {
                    return null;
                }

                return context.GetEngineeringState();
            }
            if (refObject is IServiceProvider)
            {
                IContext context = ((IServiceProvider)refObject).GetService(typeof(IContext)) as IContext;
                if (context != null)
                {
                    return context.GetEngineeringState();
                }
                Siemens.Automation.ObjectFrame.ICoreObject coreObject = ((IServiceProvider)refObject).GetService(typeof(Siemens.Automation.ObjectFrame.ICoreObject)) as Siemens.Automation.ObjectFrame.ICoreObject;
                if (coreObject != null)
                {
                    context = HmiObjectConstants.GetHmiContextFromCoreObject(coreObject);

                    if (context == null)
                    {
                        return null;
                    }

                    return context.GetEngineeringState();
                }
            }

            IComponent myComponent =  refObject as IComponent;
            if (myComponent != null && myComponent.Site != null)
            {
                IUtahSite utahSite = myComponent.Site as IUtahSite;
                if (utahSite != null && utahSite.HmiObject != null)
                {

                    return utahSite.HmiObject.Context.GetEngineeringState();
                }
            }

            return null;
        }

        private bool CheckValidity(object refObject)
        {
            // Validation before writing is tied to the same mode test, so it runs only for objects
            // in internal macro mode.
            return IsExternalObjectModelCommand(refObject);
        }
        #endregion Internal properties
    }
}
