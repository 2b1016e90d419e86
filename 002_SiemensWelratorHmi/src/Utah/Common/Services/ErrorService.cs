namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    using System;
    using System.Collections.Generic;
    using FS = Siemens.Automation.CommonServices.FeedbackService;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.ClipboardService;
    using Siemens.Welrator.Hmi.Utah.Common.Base;
    using Siemens.Automation.DomainServices;
    using Siemens.Welrator.Hmi.Utah.Services;
    using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

    /// <summary>
    /// error service class
    /// </summary>
    public class ErrorService : IErrorService, ILoadable
    {
        #region members
        #region Category
        /// <summary>
        /// general
        /// </summary>
        public int GENERAL
        {
            get
            {
                // The category numbers 0 to 4 match the keys that Attach registers, and
                // RegisterCategory starts numbering after them at 5.
                return 0;
            }
        }
        /// <summary>
        /// compiler
        /// </summary>
        public int COMPILER
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// download
        /// </summary>
        public int DOWNLOAD
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// actionlist
        /// </summary>
        public int ACTIONLIST
        {
            get
            {
                return 3;
            }
        }
        /// <summary>
        /// import
        /// </summary>
        public int IMPORT
        {
            get
            {
                return 4;
            }
        }
        #endregion
        /// <summary>
        /// context
        /// </summary>
        private IContext m_context;
        /// <summary>
        /// feedback service
        /// </summary>
        private IFeedbackService m_FeedbackService;
        /// <summary>
        /// command service
        /// </summary>
        private ICreateGotoCommandService m_CreateGotoCommandService;
        /// <summary>
        /// generic browser 
        /// </summary>
        private IGenericBrowser m_GenericBrowser;
        /// <summary>
        /// list of registered categories
        /// </summary>
        private Dictionary<int, MultiLanguageString> m_RegisteredCategories = new Dictionary<int, MultiLanguageString>();
        /// <summary>
        /// Dictionary mapping from IBrowsables to IMessageCells which shall be used to find message cells for given projectNavigator nodes.
        /// </summary>
        private Dictionary<IBrowsable, IMessageCell> m_MessageCellDictionary = new Dictionary<IBrowsable, IMessageCell>();

        /// <summary>
        /// number of next category to be registered
        /// </summary>
        private int m_NextCategoryNumber = 5;

        #endregion

        #region ILoadable - Implementation

        /// <summary>
        /// Attach
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>result</returns>
        bool ILoadable.Attach(IContext context)
        {
            // Attach fills the category table, so a missing context must fail here rather than on
            // the first logged message.
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }

            m_context = context;

            // register the standard categories
            m_RegisteredCategories.Add(0, new MultiLanguageString("general", typeof(ErrorService)));
            // Standard categories are stored without a trailing colon, while RegisterCategory
            // appends one to the categories it adds.
            m_RegisteredCategories.Add(1, new MultiLanguageString("compiler", typeof(ErrorService)));
            m_RegisteredCategories.Add(2, new MultiLanguageString("download", typeof(ErrorService)));
            m_RegisteredCategories.Add(3, new MultiLanguageString("actionlist", typeof(ErrorService)));
            m_RegisteredCategories.Add(4, new MultiLanguageString("import", typeof(ErrorService)));

            return true;
        }

        /// <summary>
        /// PostAttach
        /// </summary>
        void ILoadable.PostAttach()
        {

        }

        /// <summary>
        /// PreDetach
        /// </summary>
        /// <param name="canCloseQuery">query for close</param>
        /// <returns>can close</returns>
        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            // Clearing the context means every lazily loaded service below must be loaded again
            // after a later Attach.
            m_context = null;

            // release the services; they will be reloaded on demand
            m_CreateGotoCommandService = null;
            m_FeedbackService = null;
            m_GenericBrowser = null;

            // Emptying the table drops the standard categories too; only Attach puts them back.
            this.m_RegisteredCategories.Clear();
            // Passing null unhooks the ListChanged handler from the old feedback context and
            // empties the message cell cache.
            ResetCache(null);

            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Detach
        /// </summary>
        void ILoadable.Detach()
        {

        }

        #endregion

        /// <summary>
        /// adds a message to the message log
        /// </summary>
        /// <param name="caller">message source</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="messageException">if the message is based on a exception, should be set</param>       
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <param name="causingObject">the object to that this error belongs</param>
        /// <param name="propertyName">the name of the causingObject's property</param>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        /// <param name="parentCell">the parent message cell, or null, if there is no parent message</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, MultiLanguageString messageText,
            string eventID, Exception messageException, string helpKeywords, object causingObject, string propertyName, IFeedbackContext feedbackContext, IMessageCell parentCell)
        {
            // Forwards with no additional navigator information.
            return this.AddMessage(caller, category, level, messageText, eventID, messageException, helpKeywords, causingObject, propertyName, feedbackContext, parentCell, null);
        }

        /// <summary>
        /// adds a message to the message log
        /// </summary>
        /// <param name="caller">The calling instance.</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="messageException">if the message is based on a exception, should be set</param>       
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <param name="causingObject">the object to that this error belongs</param>
        /// <param name="parameterList">any number of params, where the strings are passed as parameters to the message.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, string messageText,
            string eventID, Exception messageException, string helpKeywords, object causingObject, params Object[] parameterList)
        {
            // The caller's type is needed to resolve the message text together with its
            // parameters, so a null caller cannot be accepted.
            if (caller == null)
            {
                throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
            }

            MultiLanguageString messageString = null;
            // With no parameters the text is used literally rather than resolved against the
            // caller's type.
            if (parameterList == null || parameterList.Length == 0)
            {
                messageString = new MultiLanguageString(messageText);
            }
            else
            {
                messageString = new MultiLanguageString(messageText, caller.GetType(), parameterList);
            }

            // Messages from this overload always go to the default feedback context and never have
            // a parent cell.
            return this.AddMessage(caller, category, level, messageString, eventID, messageException, helpKeywords, causingObject, String.Empty, null, null);
        }

        /// <summary>
        /// adds a message to the message log
        /// </summary>
        /// <param name="caller">The calling instance.</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageTextResourceID">message string is given by the named resource in "Resource_<caller's assembly name>.resx</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <param name="causingObject">the object to that this error belongs</param>
        /// <param name="parameterList">any number of params, where the strings are passed as parameters to the message.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, string messageTextResourceID, string eventID, string helpKeywords, object causingObject, params Object[] parameterList)
        {
            if (caller == null)
            {
                throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
            }

            // Here the text is always resolved as a resource ID against the caller's type, even
            // when no parameters are given.
            MultiLanguageString message = new MultiLanguageString(messageTextResourceID, caller.GetType(), parameterList);

            return this.AddMessage(caller, category, level, message, eventID, null, helpKeywords, causingObject, String.Empty, null, null);
        }

        /// <summary>
        /// adds a message to the message log
        /// </summary>
        /// <param name="caller">message source</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, MultiLanguageString messageText)
        {
            // This overload accepts a null caller, because the path it forwards to never reads the
            // caller.
            return this.AddMessage(caller, category, level, messageText, null, null, null, null, String.Empty, null, null);
        }

        /// <summary>
        /// adds a message to the message log
        /// </summary>
        /// <param name="caller">message source</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, MultiLanguageString messageText, string eventID, string helpKeywords)
        {
            if (caller == null)
            {
                throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
            }

            return this.AddMessage(caller, category, level, messageText, eventID, null, helpKeywords, null, String.Empty, null, null);
        }

        /// <summary>
        /// Adds a Message to the message log.
        /// </summary>
        /// <param name="caller">message source</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="messageException">if the message is based on a exception, should be set</param>       
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <param name="causingObject">The object which caused this message.</param>
        /// <param name="propertyName">The name of the causingObject's related property.</param>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        /// <param name="parentCell">the parent message cell, or null, if there is no parent message</param>
        /// <param name="additionalInformation">Additional information for the message navigator.
        /// The key specifies the column of the navigator. If an element with this key exists, the value is used as navigator information.
        /// Use LocationNavigator.NAV_HIDDENCELL as key, if you don't want to navigate, but highlight the object's icon in the message otherwise.
        /// </param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, MultiLanguageString messageText, string eventID,
                            Exception messageException, string helpKeywords, object causingObject, string propertyName, IFeedbackContext feedbackContext, IMessageCell parentCell, IDictionary<string, object> additionalInformation)
        {
            // Public callers cannot choose a service number; 800 is always passed on.
            return this.AddMessage(caller, category, level, messageText, eventID, messageException, helpKeywords, causingObject, propertyName, feedbackContext, parentCell, additionalInformation, 800);
        }

        /// <summary>
        /// Adds a Message to the message log.
        /// </summary>
        /// <param name="caller">message source</param>
        /// <param name="category">message category</param>
        /// <param name="level">message level</param>
        /// <param name="messageText">message languageString</param>
        /// <param name="eventID">eventID number from binarie resource</param>
        /// <param name="messageException">if the message is based on a exception, should be set</param>      
        /// <param name="helpKeywords">keywords for context-sensitive online help.</param>
        /// <param name="causingObject">The object which caused this message.</param>
        /// <param name="propertyName">The name of the causingObject's related property.</param>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        /// <param name="parentCell">the parent message cell, or null, if there is no parent message</param>
        /// <param name="additionalInformation">Additional information for the message navigator.
        /// The key specifies the column of the navigator. If an element with this key exists, the value is used as navigator information.
        /// Use LocationNavigator.NAV_HIDDENCELL as key, if you don't want to navigate, but highlight the object's icon in the message otherwise.
        /// </param>
        /// <param name="serviceNumber">The error's service number.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        private IMessageCell AddMessage(object caller, int category, MessageOutputLevels level, MultiLanguageString messageText, string eventID,
                            Exception messageException, string helpKeywords, object causingObject, string propertyName, IFeedbackContext feedbackContext, IMessageCell parentCell, IDictionary<string, object> additionalInformation, int serviceNumber)
        {
            // A null feedback context falls back to the default context of the feedback service.
            IFeedbackContext context;
            if (feedbackContext != null)
            {
                context = feedbackContext;
            }
            else
            {
                context = this.FeedbackService.DefaultContext;
            }

            IMessageCell messageCell;

            // determine the output tab
            MultiLanguageString prefixedMessageText = this.SetOvTabAndReturnPrefixedMessage(category);

            // A new string is built so that the category prefix is not appended onto the
            // registered category text itself.
            MultiLanguageString newMessageText = new MultiLanguageString("");
            // GENERAL, COMPILER and unregistered categories get no prefix, so the text is logged
            // unchanged.
            if (prefixedMessageText != null)
            {
                newMessageText = newMessageText + prefixedMessageText;
                newMessageText = newMessageText + messageText;
                prefixedMessageText = newMessageText;
            }
            else
            {
                prefixedMessageText = messageText;
            }

            // The context's current list and message box settings for this class are saved so they
            // can be restored after logging.
            bool orderMessageBoxDisplayOne = context.GetShallAddToMessageList(this.ConvertMessageOuputLevelsToMessageClass(level));
            bool orderMessageBoxDisplayTwo = context.GetShallDisplayMessageBox(this.ConvertMessageOuputLevelsToMessageClass(level));

            // For the duration of this call the message always goes into the message list and
            // never opens a message box.
            context.SetShallAddToMessageList(this.ConvertMessageOuputLevelsToMessageClass(level), true);
            context.SetShallDisplayMessageBox(this.ConvertMessageOuputLevelsToMessageClass(level), false);

            // Log to the error dialog.
            if (parentCell == null)
            {
                // The prefixed text is passed as both of the two text arguments.
                messageCell = context.LogDirect(this.ConvertMessageOuputLevelsToMessageClass(level), serviceNumber, 0, prefixedMessageText, prefixedMessageText, true , null);
            }
            else
            {
                // With a parent cell the message is logged beneath it, for example under the
                // project navigator node created by CreateOrGetMessageCell.
                messageCell = context.LogDirect(this.ConvertMessageOuputLevelsToMessageClass(level), serviceNumber, 0, prefixedMessageText, prefixedMessageText, true , null, 0, string.Empty, false, null, string.Empty, 0, 0, null, null, parentCell);
            }

            // Only an HMI object handle yields a navigator; any other causing object leaves
            // LocationNavigator null.
            messageCell.LocationNavigator = this.GetLocationNavigatorFromObject(causingObject, propertyName, additionalInformation, parentCell);

            // Only messages that carry an exception are also written to the log file.
            if (messageException != null)
            {
                // Log to the log file.
                ErrorLogFile.AddMessageToLogFile(this, messageException);
            }

            // Restores the settings saved above so that other users of a shared context keep their
            // own behaviour.
            context.SetShallAddToMessageList(this.ConvertMessageOuputLevelsToMessageClass(level), orderMessageBoxDisplayOne);
            context.SetShallDisplayMessageBox(this.ConvertMessageOuputLevelsToMessageClass(level), orderMessageBoxDisplayTwo);

            return messageCell;
        }

        /// <summary>
        /// Adds a message to the message list (project navigator).
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="category">The message category.</param>
        /// <param name="level">The message level.</param>
        /// <param name="causingObject">The object for which the Message shall be added.</param>
        /// <param name="propertyName">The name of the causingObject's property.</param>
        /// <param name="messageText">The message string.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(IMessagePathFactory messagePathFactory, int category, MessageOutputLevels level, HmiObjectHandle causingObject, string propertyName, MultiLanguageString messageText)
        {
            // Forwards with no additional navigator information.
            return this.AddMessage(messagePathFactory, category, level, causingObject, propertyName, messageText, null);
        }

        /// <summary>
        /// Adds a message to the message list (project navigator).
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="category">The message category.</param>
        /// <param name="level">The message level.</param>
        /// <param name="causingObject">The object for which the Message shall be added.</param>
        /// <param name="propertyName">The name of the causingObject's property.</param>
        /// <param name="messageText">The message string.</param>
        /// <param name="additionalInformation">Additional information for the message navigator.
        /// The key specifies the column of the navigator. If an element with this key exists, the value is used as navigator information.
        /// Use LocationNavigator.NAV_HIDDENCELL as key, if you don't want to navigate, but highlight the object's icon in the message otherwise.
        /// </param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        private IMessageCell AddMessage(IMessagePathFactory messagePathFactory, int category, MessageOutputLevels level, HmiObjectHandle causingObject, string propertyName, MultiLanguageString messageText, IDictionary<string, object> additionalInformation)
        {
            // A null or empty handle, or a null factory, gives no cell, and the message is then
            // logged at the top level.
            IMessageCell messageCell = CreateOrGetMessageCell(messagePathFactory, causingObject);

            if (messageCell == null)
            {
                // Without a cell the factory's feedback context is not used, so the message goes
                // to the default context.
                return this.AddMessage(null, category, level, messageText, null, null, null,
                    HmiObjectHandle.IsNullOrEmpty(causingObject) ? null : causingObject.IsHmiObject ? causingObject : null,
                    propertyName, null, null, additionalInformation);
            }
            else
            {
                // Only handles that point to an HMI object become the causing object; other
                // handles still choose the cell but get no navigator.
                return this.AddMessage(null, category, level, messageText, null, null, null,
                    HmiObjectHandle.IsNullOrEmpty(causingObject) ? null : causingObject.IsHmiObject ? causingObject : null,
                    propertyName, messagePathFactory == null ? null : messagePathFactory.FeedbackContext, messageCell, additionalInformation);
            }
        }

        /// <summary>
        /// Adds a message to the message list (project navigator).
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="category">The message category.</param>
        /// <param name="level">The message level.</param>
        /// <param name="causingObject">The DeviceHandle corresponding to the object to message.</param>
        /// <param name="propertyName">The name of the causingObject's property.</param>
        /// <param name="messageText">The message string.</param>
        /// <param name="serviceNumber">The messages error service number.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell AddMessage(IMessagePathFactory messagePathFactory, int category, MessageOutputLevels level, HmiObjectHandle causingObject, string propertyName, MultiLanguageString messageText, int serviceNumber)
        {
            // Unlike the overload above, this one uses the factory's feedback context even when no
            // cell is found.
            return this.AddMessage(null, category, level, messageText, null, null, null,
                                    HmiObjectHandle.IsNullOrEmpty(causingObject) ? null : causingObject.IsHmiObject ? causingObject : null,
                                    propertyName, messagePathFactory == null ? null : messagePathFactory.FeedbackContext, CreateOrGetMessageCell(messagePathFactory, causingObject), null, serviceNumber);
        }

        /// <summary>
        /// Sets an additional text after the message.
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="category">The message category (currently unused).</param>
        /// <param name="level">The message level (currently unused).</param>
        /// <param name="causingObject">The object for which the text shall be added.</param>
        /// <param name="messageText">The message string.</param>
        /// <returns>Returns the IMessageCell object representing the message.</returns>
        public IMessageCell SetMessageText(IMessagePathFactory messagePathFactory, int category, MessageOutputLevels level, HmiObjectHandle causingObject, MultiLanguageString messageText)
        {
            // The factory is required because its feedback context owns the message list that gets
            // updated.
            if (messagePathFactory == null)
            {
                throw new ArgumentNullException("messagePathFactory");
            }

            // Category and level are not used; the text is written to the object's cell, which is
            // created first if it does not exist yet.
            IMessageCell messageCell = CreateOrGetMessageCell(messagePathFactory, causingObject);

            // The new text is passed as a core text parameter of the update rather than by
            // replacing the cell's text directly.
            FS.NotificationUpdateParameters updateParams = new FS.NotificationUpdateParameters { AlternateMessageName = "AlternateMessagePlaceholder", CoreTextParams = new object[] { messageText } };
            messagePathFactory.FeedbackContext.ActiveMessageList.Update(messageCell, updateParams);

            return messageCell;
        }

        /// <summary>
        /// start mass logging
        /// log data is prepared for massLog
        /// </summary>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        public void StartMassLog(IFeedbackContext feedbackContext)
        {
            // Mass log calls on a null context all go to the default context, so Start, Flush and
            // End must be given the same argument to match up.
            if (feedbackContext != null)
            {
                feedbackContext.StartMassLog();
            }
            else
            {
                this.FeedbackService.DefaultContext.StartMassLog();
            }
        }


        /// <summary>
        /// flush mass logging
        /// should be called from time to time to avoid to much memory consumption
        /// </summary>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        public void FlushMassLog(IFeedbackContext feedbackContext)
        {
            if (feedbackContext != null)
            {
                feedbackContext.FlushMassLog();
            }
            else
            {
                this.FeedbackService.DefaultContext.FlushMassLog();
            }
        }

        /// <summary>
        /// end mass logging
        /// starts displaying in OV messages
        /// </summary>
        /// <param name="feedbackContext">the feedback context to be used for error display, or null to use the default context.</param>
        public void EndMassLog(IFeedbackContext feedbackContext)
        {
            if (feedbackContext != null)
            {
                feedbackContext.EndMassLog();
            }
            else
            {
                this.FeedbackService.DefaultContext.EndMassLog();
            }
        }

        /// <summary>
        /// clear all messages which belong to a defined category
        /// If there are no messages for this category just return.
        /// </summary>
        /// <param name="category">Category which shall be cleared.</param>
        public void ClearCategory(int category) 
        {
            // Only the default context's active list is searched; messages in other feedback
            // contexts are left in place.
            IMessageList messageList = this.FeedbackService.DefaultContext.ActiveMessageList;
            int messageNumber = messageList.Count;
            // An unregistered category removes nothing.
            if (this.m_RegisteredCategories.ContainsKey(category))
            {
                for (int j = 0; j < messageNumber; j++)
                {
                    // A message belongs to a category when its text begins with that category's
                    // registered text, which is the prefix that AddMessage puts in front.
                    if (messageList[j].Text.ToString().StartsWith(this.m_RegisteredCategories[category].ToString()))
                    {
                        // the message list is not fix. We have to ajust the count after 
                        // each remove. Otherwise an Error with an index > mesagelist.count
                        // will be occur

                        messageList.Remove(messageList[j]);                    
 
                        // Stepping both back after a removal rechecks the item that moved into
                        // index j and keeps the loop inside the shorter list.
                        messageNumber--;    // Decrease the counter number because we have removed an element from the 
                        j--;                // message list
                    }
                    
                } 
            }
        }

        /// <summary>
        /// clear messages
        /// </summary>
        public void Clear() 
        {
            // If no feedback service can be obtained, nothing happens.
            if (this.FeedbackService != null)
            {
                this.FeedbackService.DefaultContext.ActiveMessageList.Clear();
            }
        }

        /// <summary>
        /// Removes the specified message cell from the message list and error view.
        /// </summary>
        /// <param name="cellToRemove">The message cells, which shall be removed.</param>
        public void ClearMessage(IMessageCell cellToRemove)
        {
            // Null cells are ignored.
            if (cellToRemove != null & this.FeedbackService != null)
            {
                this.FeedbackService.DefaultContext.ActiveMessageList.Remove(cellToRemove);
            }
        }

        #region Implementation of IErrorService
       
       /// <summary>
       /// Register error category and gets the category number.
       /// </summary>
       /// <param name="categoryText">category multilanguage string</param>
       /// <returns> the categoryNumber, which has to be used for AddMessage</returns>
        public int RegisterCategory(MultiLanguageString categoryText)
        {
            // A null category text returns -1.
            int categoryNumber = -1;
           
            if (categoryText != null)
            {
                // A category is stored with a colon appended, so the text is looked up in that form.
                string storedText = (categoryText + ":").ToString();
                // Find if categoryText has already been registered
                foreach (KeyValuePair<int, MultiLanguageString> registered in this.m_RegisteredCategories)
                {
                    // Yes, found it, so take the number it's registered by:
                    if (registered.Value.ToString() == storedText)
                    {
                        categoryNumber = registered.Key;
                    }
                }
                if (categoryNumber < 0)
                {
                    // No, not found yet, so register it
                    categoryNumber = m_NextCategoryNumber;
                    // Numbers are handed out in increasing order and are never reused while the
                    // instance is attached.
                    m_NextCategoryNumber++;
                    // A colon is appended, so the stored prefix reads, for example, "Text:" in
                    // front of the message.
                    this.m_RegisteredCategories.Add(categoryNumber, categoryText + ":");
                }

                return categoryNumber;
            }

            return categoryNumber;
        }

        #endregion
        
        /// <summary>
        /// Builds a MultiLanguageString before the message text for the HMI Diagnosis information. 
        /// It uses the edit tab by default.
        /// </summary>
        /// <param name="category">The category which identifies the OV Tab.</param>
        /// <returns>The message string containing the info message.</returns>
        private MultiLanguageString SetOvTabAndReturnPrefixedMessage(int category)
        {
            MultiLanguageString messageString = null;

            // GENERAL and COMPILER messages are never prefixed; every other registered category
            // is.
            if (category != this.GENERAL && category != this.COMPILER)
            {
                this.m_RegisteredCategories.TryGetValue(category, out messageString);
            }
            return messageString;
        }

        /// <summary>
        /// convert output levels from sysdiag to foundation
        /// </summary>
        /// <param name="level">output levels</param>
        /// <returns>foundation output levels</returns>
        private MessageClass ConvertMessageOuputLevelsToMessageClass(MessageOutputLevels level)
        {
            // Information, Success and Information_ForceFlush map to the classes of the same name; levels not listed fall back to
            // Information.
            MessageClass messageClass = MessageClass.Information;
            switch (level)
            {
                case (MessageOutputLevels.Error):
                    messageClass = MessageClass.Error;
                    break;
                case (MessageOutputLevels.Information):
                    messageClass = MessageClass.Information;
                    break;
                case (MessageOutputLevels.Success):
                    messageClass = MessageClass.Success;
                    break;
                case (MessageOutputLevels.Warning):
                    messageClass = MessageClass.Warning;
                    break;
                case (MessageOutputLevels.Information_ForceFlush):
                    messageClass = MessageClass.Information_ForceFlush;
                    break;
                default:

                    break;
            }

            return messageClass;
        }

        /// <summary>
        /// Creates the ILocationNavigator for the specified causingObject
        /// </summary>
        /// <param name="causingObject">The object for which the navigator shall be created.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="additionalInformation">Additional information for the message navigator.
        /// The key specifies the column of the navigator. If an element with this key exists, the value is used as navigator information.
        /// Use LocationNavigator.NAV_HIDDENCELL as key, if you don't want to navigate, but highlight the object's icon in the message otherwise.
        /// </param>
        /// <param name="parentCell">the parent message cell, or null, if there is no parent message</param>
        /// <returns>The created ILocationNavigator.</returns>
        private ILocationNavigator GetLocationNavigatorFromObject(object causingObject, string propertyName, IDictionary<string, object> additionalInformation, IMessageCell parentCell)
        {
            // Objects that are not HMI object handles get no navigator.
            IHmiObjectHandle hmiCausingObject = causingObject as IHmiObjectHandle;
            if (!HmiObjectHandle.IsNullOrEmpty(hmiCausingObject))
            {
                // The device handle is resolved so that the navigator can also point to the owning
                // device.
                IHmiObjectHandle hmiDeviceObject = ServiceProviderHelper.AccessService<IHmiHelperService>(m_context).GetDeviceHandleFromHmiObjectHandle(hmiCausingObject);
                // A dialog is shown only for top-level messages, not for messages under a parent
                // cell.
                bool showDialog = (parentCell == null);
                return new LocationNavigator(HmiObjectConstants.GetHmiContextFromCoreObject(hmiCausingObject.EnvironmentRootObject), hmiCausingObject, propertyName, hmiDeviceObject, additionalInformation, showDialog);
            }

            return null;
        }

        #region Private Properties

        /// <summary>
        /// Returns the values from the feedback service (foundation DLC).
        /// </summary>
        private Siemens.Automation.CommonServices.IFeedbackService FeedbackService

        {
            get
            {
                // This is loaded on first use and again after PreDetach; m_context must be set
                // before the first call.
                if (m_FeedbackService == null)
                {
                    m_FeedbackService = m_context.LoadDlc("Siemens.Automation.CommonServices.FeedbackService") as Siemens.Automation.CommonServices.IFeedbackService;
                }
                return m_FeedbackService;
            }
        }

        /// <summary>
        /// Property returning the ICreateGotoCommandService, creating it if required.
        /// </summary>
        private ICreateGotoCommandService CreateGotoCommandService
        {
            get
            {
                // Unlike the other accessors, this one returns null rather than failing when there
                // is no context.
                if (m_CreateGotoCommandService == null && m_context != null)
                {
                    m_CreateGotoCommandService = m_context.GetService(typeof(ICreateGotoCommandService)) as ICreateGotoCommandService;
                }
                return m_CreateGotoCommandService;
            }
        }

        /// <summary>
        /// Loads the generic bowser if not happened before. 
        /// </summary>
        private IGenericBrowser GenericBrowser
        {
            get
            {
                if (m_GenericBrowser == null)
                {
                    // The browser is set up for the project navigator in full view mode before it
                    // is cached, so it is prepared only once.
                    m_GenericBrowser = (IGenericBrowser)m_context.LoadDlc("Siemens.Automation.CommonServices.GenericBrowser");
                    m_GenericBrowser.InitBrowser("ProjectNavigator");
                    m_GenericBrowser.DefineViewScope("ProjectNavigatorFullMode");
                }
                return m_GenericBrowser;
            }
        }
        #endregion

        #region Message Cell Dictionary Management

        /// <summary>
        /// Store the current feedback context to make sure that the cache is flushed, if anything (e.g. mass log) from now changes.
        /// </summary>
        private IFeedbackContext m_FeedbackContextOfMessageCellDictionary;

        /// <summary>
        /// Creates a message cell for the specified object handle or returns the existing one.
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="relatedObject">The handle to the object which the message is to.</param>
        /// <returns>The IMessageCell object representing the message.</returns>
        private IMessageCell CreateOrGetMessageCell(IMessagePathFactory messagePathFactory, IHmiObjectHandle relatedObject)
        {
            // Resolves the handle to its core object; if that is not IBrowsable, the null
            // browsable gives no cell.
            IMessageCell messageCell = null;

            if (HmiObjectHandle.IsNullOrEmpty(relatedObject))
            {
                return null;
            }
            else
            {
                IBrowsable messagePathBrowsable = relatedObject.CoreObject as IBrowsable;
                messageCell = this.CreateOrGetMessageCell(messagePathFactory, messagePathBrowsable);
            }
            return messageCell;
        }

        /// <summary>
        /// Creates a message cell for the specified object or returns the existing one.
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="relatedObject">the mode of the message path cell which shall be created</param>
        /// <returns>The IMessageCell object representing the message.</returns>
        private IMessageCell CreateOrGetMessageCell(IMessagePathFactory messagePathFactory, IBrowsable relatedObject)
        {
            if (messagePathFactory == null ||
                relatedObject == null)
            {
                return null;
            }

            // The cache is only valid for a single feedback context, so a factory with a different
            // context rebuilds it and moves the list handler.
            if (m_FeedbackContextOfMessageCellDictionary == null ||
                messagePathFactory.FeedbackContext != m_FeedbackContextOfMessageCellDictionary)
            {
                this.ResetCache(messagePathFactory.FeedbackContext);
            }

            // A cached cell is reused; otherwise the factory creates one, and only non-null
            // results are cached.
            return this.GetMessageCell(relatedObject) ?? this.CreateMessageCell(messagePathFactory, relatedObject);
        }

        /// <summary>
        /// Creates a message cell for the specified object.
        /// </summary>
        /// <param name="messagePathFactory">The message path factory.</param>
        /// <param name="messagePathBrowsable">the in the project navigator to display the message path</param>
        /// <returns>Retuns the message cell for the specified object.</returns>
        private IMessageCell CreateMessageCell(IMessagePathFactory messagePathFactory, IBrowsable messagePathBrowsable)
        {
            // compute the mode tree path
            IMessageCell messageCell = messagePathFactory.GetMessageCell(messagePathBrowsable);

            // fill the IMessageCell cache
            if (messageCell != null && !this.m_MessageCellDictionary.ContainsKey(messagePathBrowsable))
            {
                // Keys are the navigator objects themselves, so one node always maps to one cell.
                this.m_MessageCellDictionary.Add(messagePathBrowsable, messageCell);
            }

            return messageCell;
        }

        /// <summary>
        /// Reset the cache containing the message cells.
        /// </summary>
        /// <param name="feedbackContext">The feedback context.</param>
        private void ResetCache(IFeedbackContext feedbackContext)
        {
            // The handler is unhooked before switching contexts, so the old list can no longer
            // clear the new cache.
            if (m_FeedbackContextOfMessageCellDictionary != null)
            {
                m_FeedbackContextOfMessageCellDictionary.ActiveMessageList.ListChanged -= this.ActiveMessageListChanged;
                m_MessageCellDictionary.Clear();
            }

            m_FeedbackContextOfMessageCellDictionary = feedbackContext;

            if (m_FeedbackContextOfMessageCellDictionary != null)
            {
                m_FeedbackContextOfMessageCellDictionary.ActiveMessageList.ListChanged += this.ActiveMessageListChanged;
            }
        }

        /// <summary>
        /// Checks, if the message list has changed and requests a recalculation of the message tree path.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
        private void ActiveMessageListChanged(object sender, ListChangedEventArgs args)
        {
            // Deletions or a re-registration can invalidate cached cells, so the whole cache is
            // dropped and cells are fetched again from the factory.
            if (args.Reason == ListChangedReason.Deleted || args.Reason == ListChangedReason.ReRegister)
            {
                m_MessageCellDictionary.Clear();
            }
        }

        /// <summary>
        /// Returns the IMessageCell for the specified project navigator object.
        /// </summary>
        /// <param name="messagePathBrowsable">The project navigator object which message cell is requested.</param>
        /// <returns>The IMessageCell or null if the project navigator node has not yet been generated.</returns>
        private IMessageCell GetMessageCell(IBrowsable messagePathBrowsable)
        {
            IMessageCell ret = null;

            // Returns null when the node has no cell cached yet.
            m_MessageCellDictionary.TryGetValue(messagePathBrowsable, out ret);

            return ret;
        }

        #endregion

    }
}
