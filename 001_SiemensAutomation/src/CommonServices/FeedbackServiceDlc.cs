/*
 * Implements the feedback service as a DLC. PostAttach scans every file in the "FeedbackService"
 * meta folder and reads each file's service id and overload flag. It then registers the file in
 * one of two lazily loaded tables: overloads or base service data. It also loads the persisted
 * do-not-show-again choices. Creating a message looks in the overload table first and falls back
 * to the base table when the overload lacks that message id. MessageBoxLog lets the
 * DisplayMessageBox handlers show the box before it uses the built-in IMessageBox. That box's help
 * and details buttons are sent back to the DisplayHelp handlers or to the message list box. Most
 * interface members enter the thread check and take m_LockObject before they touch shared state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.Threading;
using Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Automation.CommonServices
{
   internal class FeedbackServiceDlc : IDlc, IFeedbackService, IFeedbackServiceExt
   {
      #region properties
      /// <summary>
      /// Both interface views return the same context, created once on first access under the lock
      /// with a null name.
      /// </summary>
      IFeedbackContext IFeedbackService.DefaultContext
      {
         get
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  return m_DefaultContext ?? (m_DefaultContext = CreateFeedbackContext(null));
               }
            }
         }
      }

      IFeedbackContext IFeedbackServiceExt.DefaultContext
      {
         get
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  return m_DefaultContext ?? (m_DefaultContext = CreateFeedbackContext(null));
               }
            }
         }
      }

      /// <summary>
      /// Each read returns the counter and then advances it. At long.MaxValue it wraps to
      /// long.MinValue rather than overflowing. For example, reads starting at 5 return 5, then 6,
      /// and so on. The counter is static, so all instances share one sequence.
      /// </summary>
      internal static long CurrentMessageNumber
      {
         get
         {
            long currentMessageNumber = s_MsgCounter;

            if (s_MsgCounter == long.MaxValue)
            {
               s_MsgCounter = long.MinValue;
            }
            else
            {
               s_MsgCounter++;
            }

            return currentMessageNumber;
         }
      }

      internal int NumberOfDoNotShowAgainEntries => m_FeedbackAutoButtonsCache.Count;

      bool IFeedbackServiceExt.IsFeedbackMessageBoxPending
      {
         get
         {
            using (m_ThreadCheck.Enter())
            {
               return m_IsMessageBoxBeingLogged;
            }
         }
      }

      internal IMessageBox MessageBoxObject => m_MessageBox;
      #endregion

      #region events
      /// <summary>
      /// Handlers live in a HashSet, so adding the same delegate twice keeps one entry and a single
      /// remove drops it; null values are ignored.
      /// </summary>
      event DisplayHelpEventHandler IFeedbackService.DisplayHelp
      {
         add
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_DisplayHelpEventHandlers.Add(value);
                  }
               }
            }
         }

         remove
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_DisplayHelpEventHandlers.Remove(value);
                  }
               }
            }
         }
      }

      event DisplayMessageBoxEventHandler IFeedbackService.DisplayMessageBox
      {
         add
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_DisplayMessageBoxEventHandlers.Add(value);
                  }
               }
            }
         }

         remove
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_DisplayMessageBoxEventHandlers.Remove(value);
                  }
               }
            }
         }
      }

      event FeedbackLoggedEventHandler IFeedbackService.FeedbackLogged
      {
         add
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_FeedbackLoggedEventHandlers.Add(value);
                  }
               }
            }
         }

         remove
         {
            using (m_ThreadCheck.Enter())
            {
               if (value != null)
               {
                  lock (m_LockObject)
                  {
                     m_FeedbackLoggedEventHandlers.Remove(value);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Help is checked before details, so a button that matched both would only show help.
      /// Buttons that match neither do nothing here.
      /// </summary>
      private void MessageBoxButtonPressed(object sender, ButtonPressedEventArgs args)
      {
         if (args?.MessageBox == null)
         {
            return;
         }

         string buttonText = args.ButtonText.ToString();
         int buttonIndex = args.ButtonIndex;
         IMessageCell messageCell = args.MessageCell;

         if (IsHelpButton(buttonText, buttonIndex, messageCell))
         {
            PerformHelpAction(messageCell, args.FeedbackContext);
            return;
         }

         if (IsDetailsButton(buttonText, buttonIndex, messageCell))
         {
            PerformDetailsAction(messageCell, args.FeedbackContext.ActiveMessageList);
         }
      }

      #endregion

      #region IFeedbackService implementation

      /// <summary>
      /// Only UserExceptionBase carries the service and message ids. The private overload therefore
      /// searches the inner exception chain for one, and returns null if none is found.
      /// </summary>
      IMessageCell IFeedbackService.CreateMessageCell(RecoverableException recoverableException)
      {
         using (m_ThreadCheck.Enter())
         {
            if (recoverableException == null)
            {
               throw new ArgumentNullException(nameof(recoverableException));
            }

            return CreateMessageCell(recoverableException);
         }
      }

      IMessageCell IFeedbackService.CreateMessageCell(string serviceId, string messageId, MultiLanguageString title, MessageCellParameters parameters)
      {
         using (m_ThreadCheck.Enter())
         {
            return CreateMessage(serviceId, messageId, title, parameters, null);
         }
      }

      IFeedbackContext IFeedbackService.CreateFeedbackContext(string contextName)
      {
         using (m_ThreadCheck.Enter())
         {
            lock (m_LockObject)
            {
               return CreateFeedbackContext(contextName);
            }
         }
      }

      void IFeedbackService.UnloadFeedbackData(string serviceId)
      {
         using (m_ThreadCheck.Enter())
         {
            lock (m_LockObject)
            {
               // Both tables are unloaded so that an id with an overload file is also reparsed on
               // next use.
               m_ServiceData.UnloadFeedbackData(serviceId);
               m_OverloadData.UnloadFeedbackData(serviceId);
            }
         }
      }

      void IFeedbackService.UnloadFeedbackData()
      {
         using (m_ThreadCheck.Enter())
         {
            lock (m_LockObject)
            {
               m_ServiceData?.UnloadAll();
               m_OverloadData?.UnloadAll();
            }
         }
      }

      IMessageBox IFeedbackService.MessageBoxObject
      {
         get
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  return MessageBoxObject;
               }
            }
         }

         set
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  // Unsubscribing from the old box first keeps a replaced box from calling back
                  // into this service.
                  if (m_MessageBox != null)
                  {
                     //deregister from  MessageBox's ButtonPressed event
                     m_MessageBox.ButtonPressed -= MessageBoxButtonPressed;
                  }

                  m_MessageBox = value;

                  if (m_MessageBox != null)
                  {
                     //register for MessageBox's ButtonPressed event
                     m_MessageBox.ButtonPressed += MessageBoxButtonPressed;
                  }
               }
            }
         }
      }

      IMessageListBox IFeedbackService.MessageListBoxObject
      {
         get
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  return m_MessageListBox;
               }
            }
         }

         set
         {
            using (m_ThreadCheck.Enter())
            {
               lock (m_LockObject)
               {
                  m_MessageListBox = value;
               }
            }
         }
      }

      void IFeedbackService.EnableAllFeedbacks()
      {
         using (m_ThreadCheck.Enter())
         {
            lock (m_LockObject)
            {
               m_FeedbackAutoButtonsCache.Clear();
            }
         }
      }

      /// <summary>
      /// A do-not-show-again entry is stored as an automatic Ok answer. A null id is ignored.
      /// </summary>
      void IFeedbackService.AddDoNotShowAgainEntry(FeedbackId feedbackId)
      {
         using (m_ThreadCheck.Enter())
         {
            if (feedbackId != null)
            {
               lock (m_LockObject)
               {
                  m_FeedbackAutoButtonsCache.Set(feedbackId, FeedbackService.ConfirmationResult.Ok);
               }
            }
         }
      }

      void IFeedbackService.RemoveDoNotShowAgain(FeedbackId feedbackId)
      {
         using (m_ThreadCheck.Enter())
         {
            lock (m_LockObject)
            {
               m_FeedbackAutoButtonsCache.Remove(feedbackId);
            }
         }
      }

      bool IFeedbackService.GetDoNotShowAgainState(FeedbackId feedbackId)
      {
         using (m_ThreadCheck.Enter())
         {
            // True when any automatic answer is stored for the id, whatever its value.
            return GetDoNotShowAgainAutoButton(feedbackId) != null;
         }
      }

      #endregion

      #region IDlc implementation
      bool IDlc.Attach(IWorkingContext workingContext)
      {
         m_WorkingContext = workingContext;
         // The thread check is set up here, before any member that enters it can run.
         m_ThreadCheck.Initialize();
         return true;
      }

      void IDlc.Detach()
      {
         m_WorkingContext = null;
      }

      IDlc IDlc.Clone(IWorkingContext workingContext)
      {
         throw new NotSupportedException();
      }

      PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

      string IDlc.ClassName => GetType().FullName;

      IWorkingContext IDlc.WorkingContext => m_WorkingContext;

      void IDlc.PostAttach()
      {
         // load meta info for service feedbacks
         using (IMetaAccess meta = MetaServiceFacade.InstallationMetaService.GetServiceMeta("FeedbackService"))
         {
            // go through all files contained in installation meta service folder FeedbackService
            foreach (string filename in meta.GetFiles())
            {
               if (filename == null)
               {
                  continue;
               }

               // check if they have a valid service Id and build meta table
               string serviceId;
               bool isOverlay;
               using (Stream stream = meta.Open(filename))
               {
                  // The overload flag decides which table the file goes into. A file without a
                  // service id is skipped.
                  serviceId = FeedbackData.ReadServiceIdAndOverloadsAttribute(stream, out isOverlay);
               }

               if (serviceId != null)
               {
                  if (isOverlay)
                  {
                     m_OverloadData.AddFeedbackFile(serviceId, filename);
                  }
                  else
                  {
                     m_ServiceData.AddFeedbackFile(serviceId, filename);
                  }
               }
            }
         }

         // The cache exists only after PostAttach. If the loaded DLC is not an ISettingsService,
         // the cast yields null and the choices are kept only in memory.
         m_FeedbackAutoButtonsCache = new FeedbackServiceSettings(m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as ISettingsService);
      }

      void IDlc.PreDetach()
      {
         // Clearing the handlers releases subscribers before detach, so no later notification
         // reaches them.
         m_FeedbackLoggedEventHandlers.Clear();
         m_DisplayHelpEventHandlers.Clear();
         m_DisplayMessageBoxEventHandlers.Clear();
      }
      #endregion

      #region internal methods

      /// <summary>
      /// Returns null when either id is null or no feedback data holds the service. FeedbackData
      /// builds the cell itself.
      /// </summary>
      internal IMessageCell CreateMessage(string serviceId, string messageId, MultiLanguageString title, MessageCellParameters parameters, string[] attributes)
      {
         lock (m_LockObject)
         {
            if (serviceId == null || messageId == null)
            {
               return null;
            }

            FeedbackData feedbackData = GetFeedbackData(serviceId, messageId);
            return feedbackData?.CreateMessageCell(serviceId, messageId, title, parameters, attributes);
         }
      }

      internal FeedbackService.ConfirmationResult? GetDoNotShowAgainAutoButton(FeedbackId feedbackId)
      {
         lock (m_LockObject)
         {
            return m_FeedbackAutoButtonsCache.Get(feedbackId);
         }
      }

      internal void SendFeedbackLoggedEvent(IMessageCell cell, IFeedbackContext context)
      {
         // A snapshot array is iterated so that handlers may subscribe or unsubscribe during the
         // call. HashSet order is unspecified, so handler order is not defined.
         foreach (FeedbackLoggedEventHandler eventHandler in m_FeedbackLoggedEventHandlers.ToArray())
         {
            eventHandler(this, new FeedbackLoggedEventArgs(cell, context));
         }
      }

      /// <summary>
      /// Uppercases the id and forces the "Common." prefix. For example, "help" becomes "HELP" and
      /// then "Common.HELP", and "common.details" becomes "COMMON.DETAILS" and then
      /// "Common.DETAILS". Null or empty input is returned unchanged.
      /// </summary>
      internal static string BuildCommonResourceId(string resourceId)
      {
         if (string.IsNullOrEmpty(resourceId))
         {
            return resourceId;
         }

         resourceId = resourceId.ToUpper(CultureInfo.InvariantCulture);

         if (!resourceId.StartsWith("COMMON."))
         {
            return resourceId.Insert(0, "Common.");
         }

         return resourceId.Replace("COMMON.", "Common.");
      }

      /// <summary>
      /// Copies the strings, dropping nulls when filterNullStrings is set. For example, (true, "a",
      /// null, "b") gives ["a","b"] and (false, "a", null) gives ["a", null]. When nothing is left,
      /// for example (true, null), the result is null rather than an empty array.
      /// </summary>
      internal static string[] BuildStringArray(bool filterNullStrings, params string[] strings)
      {
         if (strings == null)
         {
            return null;
         }

         //get number of elements to be copied to result array:
         int arraySize;
         if (filterNullStrings)
         {
            arraySize = 0;
            for (int i = 0; i < strings.Length; i++)
            {
               if (strings[i] != null)
               {
                  arraySize++;
               }
            }
         }
         else
         {
            arraySize = strings.Length;
         }

         if (arraySize > 0)
         {
            string[] results = new string[arraySize];
            // The counter is reused as the write index for the second pass.
            arraySize = 0;
            for (int i = 0; i < strings.Length; i++)
            {
               if (!filterNullStrings || strings[i] != null)
               {
                  results[arraySize] = strings[i];
                  arraySize++;
               }
            }

            return results;
         }
         return null;
      }

      /// <summary>
      /// Returns the pressed button's result, or null when the box was not shown here. It throws if
      /// called while another box is being logged through this service.
      /// </summary>
      internal string MessageBoxLog(IMessageCell messageCell, IFeedbackContext context)
      {
         if (m_IsMessageBoxBeingLogged)
         {
            throw new InvalidOperationException("Unexpected try to log a message box while logging another message box");
         }

         // Event handlers get the first chance to show the cell. If one reports success, the
         // built-in box is skipped.
         if (messageCell == null || MessageBoxDisplayed(messageCell, context))
         {
            return null;
         }

         if (m_MessageBox == null || messageCell.AlreadyDisplayedInMessageBox)
         {
            return null;
         }

         m_IsMessageBoxBeingLogged = true;
         string result;
         try
         {
            lock (m_MessageBox)
            {
               m_MessageBox.MessageCell = messageCell;
               m_MessageBox.FeedbackContext = context;
               m_MessageBox.Icon = MessageClass2Icon(messageCell.FeedbackMessageClass);
               // The help button is passed as a button that does not close the window only when
               // the cell has a help id. With HelpId -1 the single null is filtered out and null
               // is passed.
               m_MessageBox.SetNoCloseWindowButtons(BuildStringArray(true, (messageCell.HelpId != -1) ? "Common.HELP" : null));
               m_MessageBox.Show();

               result = m_MessageBox.Result;
            }
         }
         finally
         {
            // The flag is reset even if Show throws, so later calls are not refused.
            m_IsMessageBoxBeingLogged = false;
         }

         //store information
         messageCell.AlreadyDisplayedInMessageBox = true;

         //set result
         messageCell.Result = result;

         // Edit text and checkbox value are copied only when the box produced a result.
         if (messageCell.Result != null)
         {
            messageCell.UserInput = m_MessageBox.EditText;
            messageCell.DisplayAgainCheckValue = m_MessageBox.CheckboxValue;
         }

         return result;
      }

      /// <summary>
      /// Gets metadata information for specific serviceId
      /// </summary>
      /// <param name="serviceId">The service id</param>
      internal FeedbackData GetFeedbackData(string serviceId, string messageId)
      {
         // The overload data is used only when it defines this message id; otherwise the base
         // service data answers. For example, an overload file that defines only message "M1"
         // serves "M1", while "M2" comes from the base file.
         FeedbackData feedbackData = messageId == null ? null : m_OverloadData.GetFeedbackData(serviceId);
         return feedbackData?.GetFeedback(messageId) != null ? feedbackData : m_ServiceData.GetFeedbackData(serviceId);
      }

      /// <summary>
      /// Gets FeedbackData with ID fileName
      /// </summary>
      /// <param name="fileName">Full path of the file that contains the FeedbackData</param>
      /// <returns>The FeedbackData or null</returns>
      internal FeedbackData GetFeedbackDataForFile(string fileName)
      {
         // Reads through the base table's file parser, so the result is not cached and the table
         // is unchanged.
         return File.Exists(fileName) ? m_ServiceData.GetFeedbackForFile(fileName) : null;
      }

      #endregion

      #region helper methods

      /// <summary>
      /// Stops at the first handler that sets MessageBoxDisplayed. The return value then comes from
      /// the cell's AlreadyDisplayedInMessageBox, so a handler that does not mark the cell lets
      /// MessageBoxLog go on to the built-in box.
      /// </summary>
      protected virtual bool MessageBoxDisplayed(IMessageCell messageCell, IFeedbackContext context)
      {
         if (m_DisplayMessageBoxEventHandlers.Count > 0)
         {
            DisplayMessageBoxEventArgs eventArgs = new DisplayMessageBoxEventArgs(messageCell, context);

            foreach (DisplayMessageBoxEventHandler eventHandler in m_DisplayMessageBoxEventHandlers.ToArray())
            {
               eventHandler(this, eventArgs);

               if (eventArgs.MessageBoxDisplayed)
               {
                  return messageCell.AlreadyDisplayedInMessageBox;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Shows the lightweight online help data
      /// </summary>
      /// <param name="helpFileName">The resource dll containing the help file number</param>
      /// <param name="helpId"></param>
      protected virtual void ShowHelp(string helpFileName, int helpId)
      {
      }

      private static MessageBoxIcon MessageClass2Icon(MessageClass messageClass)
      {
         // Message classes without a case map to no icon. The paired decision classes share one
         // icon each.
         switch (messageClass)
         {
            default:
               return MessageBoxIcon.Nothing;
            case MessageClass.Action:
               return MessageBoxIcon.ActionRequest;
            case MessageClass.Error:
               return MessageBoxIcon.Error;
            case MessageClass.CriticalErrorDecision:
            case MessageClass.CriticalDecision:
               return MessageBoxIcon.CriticalDecision;
            case MessageClass.CriticalError:
               return MessageBoxIcon.CriticalError;
            case MessageClass.ErrorDecision:
            case MessageClass.Decision:
               return MessageBoxIcon.Decision;
            case MessageClass.Warning:
               return MessageBoxIcon.Warning;
            case MessageClass.Information:
               return MessageBoxIcon.Information;
            case MessageClass.Input:
               return MessageBoxIcon.Input;
            case MessageClass.Success:
               return MessageBoxIcon.Success;
         }
      }

      private void PerformHelpAction(IMessageCell messageCell, IFeedbackContext feedbackContext)
      {
         bool helpDisplayed = false;
         string helpFileName = GetHelpFileName(messageCell);
         // The first handler that sets HelpDisplayed ends the loop. Otherwise the virtual ShowHelp
         // is used as a fallback.
         if (m_DisplayHelpEventHandlers.Count > 0)
         {
            DisplayHelpEventArgs eventArgs = new DisplayHelpEventArgs(messageCell, feedbackContext, helpFileName, messageCell.HelpId);

            foreach (DisplayHelpEventHandler eventHandler in m_DisplayHelpEventHandlers.ToArray())
            {
               eventHandler(this, eventArgs);

               helpDisplayed = eventArgs.HelpDisplayed;
               if (helpDisplayed)
               {
                  break;
               }
            }
         }
         if (!helpDisplayed)
         {
            ShowHelp(helpFileName, messageCell.HelpId);
         }
      }

      private void PerformDetailsAction(IMessageCell messageCell, IMessageList messageList)
      {
         // Nothing is shown without a cell, a list box, or a non-empty message list.
         if (messageCell == null || m_MessageListBox == null || messageList == null || (messageList.Count == 0))
         {
            return;
         }

         m_MessageListBox.Clear();
         for (int i = 0; i < messageList.Count; ++i)
         {
            IMessageCell cell = messageList[i];
            // The cell shown in the message box is left out, so the dialog lists only the other
            // messages in the context.
            if (cell != null && !ReferenceEquals(cell, messageCell))
            {
               m_MessageListBox.AddText(cell.MessageListViewText);
            }
         }

         m_MessageListBox.ShowDialog();
         // The box is cleared again after the dialog so that its texts do not carry over to the
         // next use.
         m_MessageListBox.Clear();
      }

      private static bool IsHelpButton(string buttonText, int buttonIndex, IMessageCell messageCell)
      {
         return IsButton(buttonText, buttonIndex, messageCell, "Common.HELP");
      }

      private static bool IsDetailsButton(string buttonText, int buttonIndex, IMessageCell messageCell)
      {
         return IsButton(buttonText, buttonIndex, messageCell, "Common.DETAILS");
      }

      /// <summary>
      /// The button is looked up by index first and by text only if the index gives no resource id.
      /// It matches only when the id equals the given resource id exactly.
      /// </summary>
      private static bool IsButton(string buttonText, int buttonIndex, IMessageCell messageCell, string resourceId)
      {
         if (messageCell == null)
         {
            return false;
         }

         string helpButtonResourceId = messageCell.GetButtonResourceId(buttonIndex);
         if (helpButtonResourceId == null)
         {
            helpButtonResourceId = messageCell.GetButtonResourceId(buttonText);
         }

         return helpButtonResourceId != null && helpButtonResourceId == resourceId;
      }

      private string GetHelpFileName(IMessageCell messageCell)
      {
         if (messageCell == null)
         {
            return null;
         }

         // A help file set on the cell wins; otherwise the help file comes from the feedback data
         // of the cell's service and message.
         return messageCell.HelpFile ?? GetFeedbackData(messageCell.Id.ServiceId, messageCell.Id.MessageId).HelpFile;
      }

      private IMessageCell CreateMessageCell(RecoverableException recoverableException)
      {
         do
         {
            UserExceptionBase ure = recoverableException as UserExceptionBase;
            if (ure != null)
            {
               return CreateMessage(ure.ServiceId, ure.MessageId, null, new MessageCellParameters(null, ure.MessageParameters.Cast<object>().ToArray()), null);
            }

            recoverableException = recoverableException.InnerException as RecoverableException;
         }
         while (recoverableException != null);

         return null;
      }

      private IFeedbackContext CreateFeedbackContext(string contextName)
      {
         // Each context shares this service and the same automatic-answer cache, so
         // do-not-show-again choices apply across contexts.
         return new FeedbackContext(this, m_FeedbackAutoButtonsCache, contextName);
      }
      #endregion

      /// <summary>
      /// Set only while MessageBoxLog shows the built-in box; used to refuse nested logging and
      /// reported as IsFeedbackMessageBoxPending.
      /// </summary>
      private bool m_IsMessageBoxBeingLogged;
      private IMessageBox m_MessageBox;
      private IMessageListBox m_MessageListBox;
      private IFeedbackContext m_DefaultContext;

      private FeedbackAutoButtonsCache m_FeedbackAutoButtonsCache;

      private static long s_MsgCounter;

      /// <summary>
      /// The overload table is consulted before the base table for messages it defines.
      /// </summary>
      private readonly FeedbackMetaInfoTable m_ServiceData = new FeedbackMetaInfoTable();    // feedback messages indexed by serviceId
      private readonly FeedbackMetaInfoTable m_OverloadData = new FeedbackMetaInfoTable();   // feedback messages beyond ServiceData indexed by serviceId
      private readonly ICollection<DisplayHelpEventHandler> m_DisplayHelpEventHandlers = new HashSet<DisplayHelpEventHandler>();
      private readonly ICollection<DisplayMessageBoxEventHandler> m_DisplayMessageBoxEventHandlers = new HashSet<DisplayMessageBoxEventHandler>();
      private readonly ICollection<FeedbackLoggedEventHandler> m_FeedbackLoggedEventHandlers = new HashSet<FeedbackLoggedEventHandler>();

      private IWorkingContext m_WorkingContext;

      private readonly object m_LockObject = new object();
      private ThreadCheck m_ThreadCheck;
   }
}
