/*
 * Gates paste and drag-drop commands by comparing two sides: whether the first clipboard object,
 * and whether the first target object, runs on the HmiApplicationRtId.UART runtime. One private
 * check, CheckDeviceCompatibility, feeds all three decision points. IsResponsible claims a command
 * only when the two sides differ. UpdateCommandUI enables the two known commands only when the
 * sides match. Execute forwards a match to "Common.SubPaste" and blocks a mismatch. The class
 * holds no fields, so each call recomputes the check from the command's objects and arguments.
 */
namespace Siemens.Welrator.Hmi.Utah.Common
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.Multiuser;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.CommonServices.ClipboardService;
    using Siemens.Welrator.HwConfiguration.Hmi.Model;
    using Siemens.Welrator.Hmi.Utah.Common.Base;
    using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

    #endregion

    public class DeviceCheckCopyPaste : DlcBase, ICommandTarget
    {
        #region ICommandTarget Members

        /// <summary>
        /// The check runs for any command ID, not only the two handled ones, so any non-null
        /// command whose sides differ is claimed; a null command is never claimed.
        /// </summary>
        bool ICommandTarget.IsResponsible(ICommand command)
        {
            if (command == null)
            {
                return false;
            }
            return !(CheckDeviceCompatibility(command));
        }

        /// <summary>
        /// Only updateUi is null-checked, and command is read directly. Returns true only for the
        /// two device-check IDs, after setting Enabled from the check.
        /// </summary>
        bool ICommandTarget.UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                return false;
            }

            bool isUpdated = false;
            if (command.CommandID == "Hmi.DeviceCheckCopyPaste" || command.CommandID == "Hmi.DeviceCheckDragDrop")
            {
                updateUi.Enabled = CheckDeviceCompatibility(command);
                isUpdated = true;
            }
            return isUpdated;
        }

        /// <summary>
        /// Forwards a compatible paste to "Common.SubPaste" with the same objects and arguments; a
        /// mismatch returns Blocked so the paste chain stops. Other command IDs return NotHandled.
        /// </summary>
        CommandResult ICommandTarget.Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            CommandResult commandResult = new CommandResult(CommandReturnCodes.NotHandled);
            if (command.CommandID == "Hmi.DeviceCheckDragDrop" || command.CommandID == "Hmi.DeviceCheckCopyPaste")
            {
                if (CheckDeviceCompatibility(command))
                {
                    // If the command processor service cannot be found, the result stays NotHandled
                    // and nothing is pasted here.
                    ICommandProcessor commandProcessor = ((IPlatformServiceContainer)command.WorkingContext).GetService("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                    if (commandProcessor != null)
                    {
                        ICommand subPasteCommand = commandProcessor.CreateCommand("Common.SubPaste", command.CommandObjects, command.Arguments);
                        commandResult = commandProcessor.Execute(subPasteCommand).CommandResult;
                    }
                }
                else
                {
                    commandResult = new CommandResult(CommandReturnCodes.Blocked);
                }
            }
            return commandResult;
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.IgnoreUndo;
        }

        string ICommandTarget.CreateMacro(ICommand command)
		{
			return null;
		}

        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // One MultiLanguageString instance is assigned to all three outputs.
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Siemens.Welrator.Hmi.Utah.Tag.DeviceCheckCopyPaste");
        }
        #endregion
        
        /// <summary>
        /// Climbs ModelParent links while the current node is an IDomainContext whose parent is not
        /// an ICoreObject. For a subfolder whose parent is a folder whose parent is a core object,
        /// it steps once to the folder and returns that core object. A non-IDomainContext input, or
        /// a chain that reaches a parent that is neither kind, yields null.
        /// </summary>
        private static ICoreObject GetCoreObjectFromVirtualFolder(IBrowsable selectedObject)
        {
            IDomainContext domainContext = selectedObject as IDomainContext;

            while (domainContext != null && !(domainContext.ModelParent is ICoreObject))
            {
                domainContext = domainContext.ModelParent as IDomainContext;
            }
            return (domainContext != null) ? (ICoreObject)(domainContext.ModelParent) : null;
        }
        #region IDlc Members
        
        /// <summary>
        /// Offers no services; every request returns null.
        /// </summary>
        public override object DoGetService(Type serviceType)
        {
            return null;
        }
        #endregion

        #region IClonable Members
        public override IDlc DoCreateClone()
        {
            return new DeviceCheckCopyPaste();
        }
        #endregion
        
        /// <summary>
        /// Requires equality, not UART itself: both sides UART or both not. Unreadable sides count
        /// as not UART, so an empty clipboard paired with a non-UART target is compatible, but
        /// paired with a UART target it is not.
        /// </summary>
        private bool CheckDeviceCompatibility(ICommand command)
        {
            bool isClipboardObjectFromUart = this.IsClipboardObjectFromUART(command);
            bool isTargetObjectUart = this.IsTargetObjectUART(command);
            return (isClipboardObjectFromUart == isTargetObjectUart);
        }

        /// <summary>
        /// Expects the clipboard data as an IFormatterCache in the first argument. Any missing link
        /// in cache, formatter or list yields false, and only the first clipboard object decides.
        /// </summary>
        private bool IsClipboardObjectFromUART(ICommand command)
        {
            IFormatterCache formatterCache = command.Arguments.Count > 0 ? command.Arguments.AllValues.GetValue(0) as IFormatterCache : null;
            IIndependentFormatter formatter = formatterCache?.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            ITargetClipboardObjectList clipboardObjects = formatter?.GetClipboardObjects();
            if (clipboardObjects == null || clipboardObjects.Count == 0)
            {
                return false;
            }

            IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromBrowsable(clipboardObjects[0].RealObject as IBrowsable);
            if (hmiObject == null)
            {
                return false;
            }
            return (hmiObject.GetRuntime() == HmiApplicationRtId.UART);
        }

        /// <summary>
        /// Only the first command object decides. An IDomainContext selection is resolved to its
        /// owning core object first, and anything else is passed on as is.
        /// </summary>
        private bool IsTargetObjectUART(ICommand command)
        {
            IHmiObject hmiObject;
            IList commandObjects = command.CommandObjects;
            if (commandObjects == null || commandObjects.Count == 0)
            {
                return false;
            }

            IBrowsable browsableObject = commandObjects[0] as IBrowsable;

            if (browsableObject is IDomainContext) 
            {
                hmiObject = HmiObjectConstants.GetHmiObjectFromObject(GetCoreObjectFromVirtualFolder(browsableObject));
            }
            else
            {
                hmiObject = HmiObjectConstants.GetHmiObjectFromObject(browsableObject);
            }

            if (hmiObject == null)
            {
                return false;
            }
            return (hmiObject.GetRuntime() == HmiApplicationRtId.UART);
        }
        
    }

}
