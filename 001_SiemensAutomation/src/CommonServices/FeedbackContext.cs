/*
 * Logs feedback messages and decides where each one appears. Messages are built either from direct
 * text or through the data container's CreateMessage. LogMessageCell runs them through
 * CalcFeedbackDisplay, which merges the per-class display settings, the caller's DisplayStrategy
 * and any remembered "do not show again" answer. The message is then added to the active list
 * and/or shown as a message box, and finally the logged event is fired. Subcontexts share the data
 * container with their parent but get their own copies of the auto-button cache and settings.
 * Removal handlers on the active list keep the container's last-message link valid when messages
 * are removed or the list is cleared.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices {
  internal class FeedbackContext : FeedbackContextBase, IRemovalEventing {
    /// <summary>
    /// Shared by reference with every subcontext, so the last-message history, message creation and
    /// the logged event are common to the whole context tree.
    /// </summary>
    private readonly FeedbackContextDataContainer m_DataContainer;
    /// <summary>
    /// The root context uses the cache handed in by its creator. Each subcontext gets an
    /// independent copy, so answers remembered in a subcontext do not reach the parent.
    /// </summary>
    private readonly FeedbackAutoButtonsCache m_FeedbackAutoButtonsCache;
    private readonly FeedbackContextSettings m_FeedbackContextSettings;

    internal FeedbackContext(FeedbackServiceDlc service, FeedbackAutoButtonsCache feedbackAutoButtonsCache, string name = null)
      : base(GetWorkingContextFrom(service)) {
      m_DataContainer = new FeedbackContextDataContainer(service);
      m_FeedbackAutoButtonsCache = feedbackAutoButtonsCache;
      m_FeedbackContextSettings = new FeedbackContextSettings();
      // Registers this context as removal handler, so that IRemovalEventing.OnRemove and OnClear
      // can reset the last-message link.
      GetInternalMessageList().SetRemovalHandlers(this);
      SetName(name);
    }

    private FeedbackContext(FeedbackContext parentFeedbackContext)
      : base(parentFeedbackContext) {
      m_DataContainer = parentFeedbackContext.m_DataContainer;
      // Copying keeps Set/Remove/Clear in the subcontext from changing the parent's remembered
      // answers.
      m_FeedbackAutoButtonsCache = new FeedbackAutoButtonsCache(parentFeedbackContext.m_FeedbackAutoButtonsCache);
      m_FeedbackContextSettings = new FeedbackContextSettings(parentFeedbackContext.m_FeedbackContextSettings);
    }

    public IDisposable GetSettingsResetter(Action<FeedbackContext> modifySettings) {
      return new FeedbackContextSettingsResetter(this, modifySettings);
    }

    #region implementation of IFeedbackService

    public override IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber, MultiLanguageString coreText,
                                MultiLanguageString detailedText, bool detailedTextContainsCoreInfo, ILocationNavigator messageOrigin) {
      var feedbackMessage = new MessageCell(TitleMultiLanguageString, type, serviceNumber, feedbackNumber, coreText, detailedText, null, detailedTextContainsCoreInfo, messageOrigin);
      feedbackMessage.SetStaticTitleProvider(TitleMultiLanguageString);
      // Direct logging always uses DisplayStrategy.Default, has no parent and allows duplicates.
      // The event fires only after LogMessageCell returns, so handlers see any message box answer
      // already applied.
      LogMessageCell(feedbackMessage, DisplayStrategy.Default, null, true);
      m_DataContainer.FireFeedbackLoggedEvent(feedbackMessage, this);
      return feedbackMessage;
    }

    public override IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
                                MultiLanguageString coreText, MultiLanguageString detailedText, bool detailedTextContainsCoreInfo,
                                ILocationNavigator messageOrigin, int helpId, string helpFile, bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel,
                                string buttonCombination, int buttonDefault, int selectionIfInvisible, MultiLanguageString[] buttons) {
      // Forwards to the full overload with no attributes and no parent.
      return LogDirect(type, serviceNumber, feedbackNumber, coreText, detailedText, detailedTextContainsCoreInfo, messageOrigin,
                       helpId, helpFile, doNotShowAgainCheckBox, checkboxLabel, buttonCombination, buttonDefault, selectionIfInvisible,
                       buttons, null, null);
    }

    public override IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
                                MultiLanguageString coreText, MultiLanguageString detailedText, bool detailedTextContainsCoreInfo,
                                ILocationNavigator messageOrigin, int helpId, string helpFile, bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel,
                                string buttonCombination, int buttonDefault, int selectionIfInvisible, MultiLanguageString[] buttons, string[] attributes, IMessageCell parent) {
      // Only the standard captions of the parsed button names can be shown; passing any caption
      // array throws.
      if (buttons != null) {
        throw new NotSupportedException("buttons should be NULL, because button relabelling is not supported");
      }

      ushort buttonMask = 0;
      FeedbackService.ConfirmationResult defaultConfirmation = FeedbackService.ConfirmationResult.Ok;
      FeedbackService.ConfirmationResult invisibleSelection = FeedbackService.ConfirmationResult.Ok;

      // Splits a combination such as "Yes+No" (names matched case-insensitively; an unknown name
      // makes Enum.Parse throw) and ORs each value into the mask. The zero-based position picks
      // the defaults: with buttonDefault 1, "No" becomes the default. If an index matches no
      // position, Ok stays the default.
      if (!string.IsNullOrEmpty(buttonCombination)) {
        int index = 0;
        foreach (string buttonName in buttonCombination.Split('+')) {
          object value = Enum.Parse(typeof(FeedbackService.ConfirmationResult), buttonName, true);
          buttonMask |= Convert.ToUInt16(value);
          if (index == buttonDefault) {
            defaultConfirmation = (FeedbackService.ConfirmationResult)value;
          }

          if (index == selectionIfInvisible) {
            invisibleSelection = (FeedbackService.ConfirmationResult)value;
          }

          ++index;
        }
      }

      // The accumulated ushort mask is reinterpreted through short as the MessageBoxButtons value.
      var feedbackMessage = new MessageCell(TitleMultiLanguageString, type, serviceNumber, feedbackNumber, coreText, detailedText, null, detailedTextContainsCoreInfo, messageOrigin, helpId,
                                            helpFile, doNotShowAgainCheckBox, checkboxLabel, defaultConfirmation, invisibleSelection, (FeedbackService.MessageBoxButtons)(short)buttonMask, attributes);
      feedbackMessage.SetStaticTitleProvider(TitleMultiLanguageString);
      // The explicit cast throws InvalidCastException if parent is not an
      // IFeedbackMessageInternal; a null parent passes through.
      LogMessageCell(feedbackMessage, DisplayStrategy.Default, (IFeedbackMessageInternal)parent, true);
      m_DataContainer.FireFeedbackLoggedEvent(feedbackMessage, this);
      return feedbackMessage;
    }

    public override bool GetShallDisplayMessageBox(MessageClass messageClass) {
      return FeedbackContextSettings.FeedbackDisplayContained(GetDisplaySettings(messageClass), FeedbackDisplayFlags.MessageBox);
    }

    public override void SetShallDisplayMessageBox(MessageClass messageClass, bool newValue) {
      ChangeFeedbackDisplay(messageClass, FeedbackDisplayFlags.MessageBox, newValue);
    }

    public override void SetShallDisplayMessageBox(bool newValue) {
      SetDisplaySettings(FeedbackDisplayFlags.MessageBox, newValue);
    }

    public override bool GetShallAddToMessageList(MessageClass messageClass) {
      return (GetDisplaySettings(messageClass) & FeedbackDisplayFlags.List) != 0;
    }

    public override void SetShallAddToMessageList(MessageClass messageClass, bool newValue) {
      ChangeFeedbackDisplay(messageClass, FeedbackDisplayFlags.List, newValue);
    }

    public override void SetShallAddToMessageList(bool newValue) {
      SetDisplaySettings(FeedbackDisplayFlags.List, newValue);
    }

    public override void FlushDelayed(IMessageCell message, DisplayStrategy displayStrategy) {
      // Messages not implementing IFeedbackMessageInternal are silently ignored.
      if (!(message is IFeedbackMessageInternal feedbackMessage)) {
        return;
      }
      // This context acts as title provider only while the delayed message is logged and is
      // detached afterwards. Duplicates are rejected, so a message already in the list is not
      // added twice.
      feedbackMessage.TrySetTitleProvider(this);
      LogMessageCell(feedbackMessage, displayStrategy, null, false);
      feedbackMessage.TrySetTitleProvider(null);
    }

    public override void FlushDelayed(DisplayStrategy displayStrategy) {
      // A null last message ends in the type check of the other overload and does nothing.
      FlushDelayed(m_DataContainer.LastMessage, displayStrategy);
    }

    /// <summary>
    /// Falls back in order: the container's last message, then the penultimate one, then the last
    /// entry of the active list, or null when there is no list.
    /// </summary>
    public override IMessageCell LastMessage {
      get {
        IMessageCell message = m_DataContainer.LastMessage;
        if (message != null) {
          return message;
        }

        message = m_DataContainer.PenultimateMessage;
        if (message != null) {
          return message;
        }

        return GetInternalActiveList()?.GetLastMessage();
      }
    }

    public override IFeedbackContext CreateSubcontext() {
      return new FeedbackContext(this);
    }

    #endregion implementation of IFeedbackService

    /// <summary>
    /// Creates a message with the given data and calls LogMessageCell() for handling.
    /// </summary>
    public override IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy, MessageCellParameters parameters) {
      return Log(serviceId, messageId, displayStrategy, parameters, null, null);
    }

    /// <summary>
    /// Creates a message with the given data and calls LogMessageCell() for handling.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    public override IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy, MessageCellParameters messageCellParameters, string[] attributes, IMessageCell parent) {
      // When CreateMessage yields null, nothing is logged, no event fires and null is returned.
      var feedbackMessage = m_DataContainer.CreateMessage(serviceId, messageId, messageCellParameters, attributes);
      if (feedbackMessage == null) {
        return null;
      }
      feedbackMessage.SetStaticTitleProvider(TitleMultiLanguageString);
      LogMessageCell(feedbackMessage, displayStrategy, (IFeedbackMessageInternal)parent, true);
      m_DataContainer.FireFeedbackLoggedEvent(feedbackMessage, this);
      return feedbackMessage;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
    internal IDictionary<MessageClass, FeedbackDisplayFlags> GetFeedbackDisplaySettings() {
      // The capacity of 10 is only an initial size; every value of MessageClass gets an entry.
      var settings = new Dictionary<MessageClass, FeedbackDisplayFlags>(10);
      Array messageClassList = Enum.GetValues(typeof(MessageClass));
      foreach (MessageClass messageClass in messageClassList) {
        settings[messageClass] = GetDisplaySettings(messageClass);
      }
      return settings;
    }

    internal void SetFeedbackDisplaySettings(IDictionary<MessageClass, FeedbackDisplayFlags> displaySettings) {
      foreach (var kvp in displaySettings) {
        SetDisplaySettings(kvp.Key, kvp.Value);
      }
    }

    internal FeedbackAutoButtonsCache GetAutoButtonsCache() {
      return m_FeedbackAutoButtonsCache;
    }

    /// <summary>
    /// Turns the given flag off and the other flag on for the settings, then gives messageClass
    /// exactly displayFlags. With MessageBox, the subtraction yields List. This yields the
    /// complement only when displayFlags is MessageBox, List or both.
    /// </summary>
    internal void SetDisplaySettingOnlyFor(FeedbackDisplayFlags displayFlags, MessageClass messageClass) {
      SetDisplaySettings(displayFlags, false);
      SetDisplaySettings((FeedbackDisplayFlags)((FeedbackDisplayFlags.MessageBox | FeedbackDisplayFlags.List) - displayFlags), true);
      SetDisplaySettings(messageClass, displayFlags);
    }

    #region private helper methods

    /// <summary>
    /// Returns None for null. Otherwise it starts from the class settings and lets the strategy add
    /// or remove flags. A remembered answer then suppresses both targets unless the matching Force
    /// strategy is used. Example: with Yes cached and strategy Default, the result is None, the
    /// message gets Yes and is marked auto-submitted. With MessageBoxForce the box stays, the list
    /// is dropped and nothing is auto-submitted.
    /// </summary>
    private FeedbackDisplayFlags CalcFeedbackDisplay(IFeedbackMessageInternal message, DisplayStrategy displayStrategy) {
      if (message == null) {
        return FeedbackDisplayFlags.None;
      }
      FeedbackDisplayFlags displayFlags = GetDisplaySettings(message.FeedbackMessageClass);
      switch (displayStrategy) {
        case DisplayStrategy.MessageBoxSuppress:
          displayFlags &= ~FeedbackDisplayFlags.MessageBox;
          break;
        case DisplayStrategy.MessageBoxForce:
          displayFlags |= FeedbackDisplayFlags.MessageBox;
          break;
        case DisplayStrategy.MessageBoxSysModal:
          displayFlags |= FeedbackDisplayFlags.MessageBox;
          break;
        case DisplayStrategy.MessageListSuppress:
          displayFlags &= ~FeedbackDisplayFlags.List;
          break;
        case DisplayStrategy.MessageListForce:
          displayFlags |= FeedbackDisplayFlags.List;
          break;
        case DisplayStrategy.ShowSomewhere:
          // Shows in exactly one place: the message box if the settings include it or the message
          // is a decision, otherwise the list.
          displayFlags = FeedbackContextSettings.FeedbackDisplayContained(displayFlags, FeedbackDisplayFlags.MessageBox) || message.IsDecision() ? FeedbackDisplayFlags.MessageBox : FeedbackDisplayFlags.List;
          break;
        case DisplayStrategy.Hidden:
          displayFlags = FeedbackDisplayFlags.None;
          break;
      }

      var cachedAutoButton = m_FeedbackAutoButtonsCache.Get(message.Id);
      bool displayPreviouslySuppressedAutoButtonConfirmationResult = false;
      if (cachedAutoButton != null) {
        if (displayStrategy != DisplayStrategy.MessageBoxForce) {
          displayFlags &= ~FeedbackDisplayFlags.MessageBox;
          displayPreviouslySuppressedAutoButtonConfirmationResult = true;
        }
        if (displayStrategy != DisplayStrategy.MessageListForce) {
          displayFlags &= ~FeedbackDisplayFlags.List;
        }
      }

      if (displayPreviouslySuppressedAutoButtonConfirmationResult) {
        // Reached only when cachedAutoButton has a value, so the cast from the nullable does not
        // throw.
        message.SetConfirmationResult((FeedbackService.ConfirmationResult)cachedAutoButton);
      }

      // Assigned on every call, so a message logged again without a cache hit loses an earlier
      // auto-submitted mark.
      message.HasBeenAutoSubmitted = displayPreviouslySuppressedAutoButtonConfirmationResult;
      // Silent mode and messages already in a box never get a second box, even under
      // MessageBoxForce.
      if (((IFeedbackContext)this).SilentMode || message.AlreadyDisplayedInMessageBox) {
        displayFlags &= ~FeedbackDisplayFlags.MessageBox;
      }
      // If a message is already displayed, this overrules those flags (no display somewhere else) and ALL other flags.
      if (message.AlreadyDisplayed) {
        displayFlags = FeedbackDisplayFlags.None;
      }
      return displayFlags;
    }

    protected override IMessageListInternal GetInternalActiveList() {
      return GetInternalMessageList();
    }

    protected internal override IMessageList GetActiveList() {
      return GetMessageList();
    }

    // called whenever a message is removed from the message list
    void IRemovalEventing.OnRemove(IMessageCell message) {
      using (ThreadCheck.Enter()) {
        // search the parent chain and remove all entries
        var currentMessage = m_DataContainer.LastMessage;
        // check if the removed message is contained in the parent chain
        while (currentMessage != null) {
          // The removed message may be the last message or any of its ancestors. Either way, the
          // whole history link is dropped.
          if (message == currentMessage) {
            // invalidate link to last message, if the last message is cleared from the list
            m_DataContainer.ResetLastMessage();
            break;
          }
          currentMessage = currentMessage.ParentMessage;
        }
      }
    }

    // called whenever the message list is completely cleared
    void IRemovalEventing.OnClear() {
      using (ThreadCheck.Enter()) {
        // simply invalidate all history references
        m_DataContainer.ResetLastMessage();
      }
    }

    // don't call direct, use the factory method
    protected sealed override IMessageList InitActiveMessageList() {
      // A base list not implementing IMessageListInternal turns into null here.
      var list = base.InitActiveMessageList() as IMessageListInternal;
      list?.SetRemovalHandlers(this);
      return list;
    }

    protected override void SetActiveList(IMessageList messageList) {
      // The lock makes detaching from the old list and attaching to the new one a single step for
      // other callers using LockObject.
      lock (LockObject) {
        // if an active list exists reset the link to the the current removal handler object and remove it from the old active list
        GetInternalActiveList()?.ResetRemovalHandlers();
        base.SetActiveList(messageList);
        // make sure that the new list has a link to «this» since RemovalHandlers is not set by the default ctor.
        if (messageList is IMessageListInternal list) {
          list.SetRemovalHandlers(this);
        }
      }
    }

    /// <summary>
    /// Read-modify-write of one flag for one class; the class's other flag is kept.
    /// </summary>
    private void ChangeFeedbackDisplay(MessageClass messageClass, FeedbackDisplayFlags feedbackDisplay, bool newValue) {
      FeedbackDisplayFlags oldValue = GetDisplaySettings(messageClass);
      if (newValue) {
        oldValue |= feedbackDisplay;
      } else {
        oldValue &= ~feedbackDisplay;
      }
      SetDisplaySettings(messageClass, oldValue);
    }

    /// <summary>
    /// The list is handled before the box. Progress message ids never enter the list. A message
    /// with a parent is appended under the parent's list item. A top-level message is added to the
    /// active list only if it has no ParentMessage of its own.
    /// </summary>
    private void LogMessageCell(IFeedbackMessageInternal message, DisplayStrategy displayStrategy, IFeedbackMessageInternal parent, bool allowDuplicates) {
      // what shall be displayed
      FeedbackDisplayFlags whatToDisplay = CalcFeedbackDisplay(message, displayStrategy);
      // list display has higher priority then messageBox display
      if (!PlatformUtilities.IsProgressMessageId(message.Id.MessageId) && FeedbackContextSettings.FeedbackDisplayContained(whatToDisplay, FeedbackDisplayFlags.List)) {
        // calculate hierarchical structure
        m_DataContainer.SetLastMessage(message);
        if (parent != null) {
          // The parent must live in this context's active list, otherwise the hierarchy would span
          // unrelated lists.
          if (!parent.BelongsTo(GetActiveList())) {
            throw new ArgumentException("Parent message does not belong to the same feedback context", "parent");
          }
          parent.MessageListItem.AppendChild(message);
        } else {
          if (message.ParentMessage == null) {
            // ignore display flags for active message list, so that all messages are added to the activeList, regardless of their message class.
            var internalActiveList = GetInternalActiveList();
            if (internalActiveList != null) {
              internalActiveList.Add(message, allowDuplicates);
            } else {
              GetActiveList().Add(message);
            }
          }
        }
      }
      // ShowMessageBox returns after the user answers. A non-Cancel answer with the "do not show
      // again" box checked is remembered per message id. CalcFeedbackDisplay then applies that
      // answer to later messages with the same id without showing them.
      if (FeedbackContextSettings.FeedbackDisplayContained(whatToDisplay, FeedbackDisplayFlags.MessageBox)) {
        m_DataContainer.ShowMessageBox(message, this);
        if ((message.ConfirmationResult != FeedbackService.ConfirmationResult.Cancel) && (message.DisplayAgainCheckValue)) {
          m_FeedbackAutoButtonsCache.Set(message.Id, message.ConfirmationResult);
        }
      }
      // Runs for every message, shown or not.
      message.SetAutoResult();
    }

    private static Siemens.Automation.Basics.IWorkingContext GetWorkingContextFrom(IDlc service) {
      // Runs inside the base constructor initializer, so a null service fails before any field is
      // set.
      if (service == null)
        throw new ArgumentNullException(nameof(service), "A FeedbackContext object may not be created without a valid FeedbackService object.");

      return service.WorkingContext;
    }

    private FeedbackDisplayFlags GetDisplaySettings(MessageClass messageClass) {
      return m_FeedbackContextSettings.GetFeedbackDisplay(messageClass);
    }

    private void SetDisplaySettings(FeedbackDisplayFlags displayFlags, bool newValue) {
      m_FeedbackContextSettings.SetFeedbackDisplay(displayFlags, newValue);
    }

    private void SetDisplaySettings(MessageClass messageClass, FeedbackDisplayFlags displayFlags) {
      m_FeedbackContextSettings.SetFeedbackDisplay(messageClass, displayFlags);
    }
    #endregion private helper methods
  }
}
