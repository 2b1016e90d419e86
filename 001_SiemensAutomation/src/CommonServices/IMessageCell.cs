namespace Siemens.Automation.CommonServices {
    using System;
    using System.Xml;
    using System.IO;
    
    using Siemens.Automation.Basics;
    
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.FeedbackService;
    
    /// <summary>
    /// Raised with the sensor whose output changed and the new state, so one handler can serve
    /// several sensors.
    /// </summary>
    [PublicUse]
    public delegate void SensorChanged (ISensor sensor, bool state);

    /// <summary>
    /// Contract of a single feedback message: its texts, classification, message box settings, user
    /// answers and its place in a message tree.
    /// </summary>
    [PublicUse]
    public interface IMessageCell
    {
        /// <summary>
        /// The identifier for this message to be referred to in some cases.
        /// </summary>
        FeedbackId Id {get;}
        
        /// <summary>
        /// Returns the service number of the service the message is from.
        /// </summary>
        int ServiceNumber {get;}
        
        /// <summary>
        /// Returns the message number of the message.
        /// </summary>
        int MessageNumber {get;}

        /// <summary>
        /// The main text of the message; the obsolete TextString is its string form.
        /// </summary>
        MultiLanguageString Text {get;}
        
        /// <summary>
        /// The detailed text of the message in the currently active language.
        /// </summary>
        MultiLanguageString DetailText {get;}

        /// <summary>
        /// The secondary text of the message in the currently active language.
        /// </summary>
        MultiLanguageString SecondaryText {get;}

        /// <summary>
        /// This method returns the timestamp of the message, i.e. when the message was created. The timestamp is a simple DateTime.
        /// </summary>
        DateTime Timestamp {get;}
        
        /// <summary>
        /// This method returns the local timestamp of the message, i.e. when the message was created. The timestamp is a simple DateTime.
        /// </summary>
        DateTime LocalTimestamp {get;}
        
        /// <summary>
        /// The sequential number that is independent of the current projects index that can be used to establish a stable sort order of meassages in a device independent manner.
        /// </summary>
        long SequentialNumber {get;}

        /// <summary>
        /// The title of the message in the currently active language
        /// </summary>
        MultiLanguageString Title {get;}
        
        /// <summary>
        /// The message class of the message
        /// </summary>
        MessageClass FeedbackMessageClass {get;}
        
        /// <summary>
        /// The message class of the recursive sum of all feedback messages
        /// </summary>
        MessageClass CollectFeedbackMessageClass {get;}

        /// <summary>
        /// The set of buttons that are displayed to the user in a message box
        /// </summary>
        MessageBoxButtons Buttons {get;}

        /// <summary>
        /// The number of errors in this message or within all sub-messages
        /// </summary>
        int ErrorCount {get;}
        
        /// <summary>
        /// The number of warnings in this message or within all sub-messages
        /// </summary>
        int WarningCount {get;}
        
        /// <summary>
        /// The default result, i.e. the button that is supposed to be pressed in the message box
        /// </summary>
        ConfirmationResult DefaultResult {get;}
        
        /// <summary>
        /// The automatic result if a message box is unavailable.
        /// An enumeration value that defines which of the message box buttons shall be pressed if
        /// the message box is replaced by another display medium. See <see cref="ConfirmationResult"/>
        /// for details.
        /// </summary>
        ConfirmationResult AutoButton {get;}
        
        /// <summary>
        /// The help id.
        /// </summary>
        int HelpId {get;}
        
        /// <summary>
        /// The help file.
        /// </summary>
        string HelpFile {get;}
        
        /// <summary>
        /// The (optional) text of the help button as defined by the sender of the message. May be 
        /// empty.
        /// </summary>
        MultiLanguageString HelpButtonText {get;}

        /// <summary>
        /// Specifies whether there's a displayAgainCheck
        /// </summary>
        bool HasDisplayAgainCheck {get;}
        
        /// <summary>
        /// If true, show this message a again, if false, never show it again
        /// </summary>
        bool DisplayAgainCheckValue {get; set;}
        
        /// <summary>
        /// The checkbox's label text or an empty string if HasDisplayAgainCheck is not set for the message.
        /// </summary>
        MultiLanguageString DisplayAgainCheckLabelText {get;}

        /// <summary>
        /// Specifies if the message requests user input
        /// </summary>
        bool HasUserInput {get;}
        
        /// <summary>
        /// Returns the user input associated with this message for the case that the message is an input requesting message.
        /// </summary>
        string UserInput {get; set;}
        
        /// <summary>
        /// Returns the label of the input field for the case that the message is an input requesting message. 
        /// </summary>
        MultiLanguageString UserInputLabel {get;}

        /// <summary>
        /// The navigator of the message that must have been set previously by using the SetMessageLocationNavigator
        /// methods of the FeedbackContext class
        /// </summary>
        ILocationNavigator LocationNavigator {get; set;}

        /// <summary>
        /// If the message is source for a dynamic text (see PassParameter) all 
        /// individually replaceable texts are left in this message as placeholders
        /// </summary>
        object[] DynamicParameters { get; }
        
        /// <summary>
        /// Returns the actual result of a message box, i.e. the selected confirmation result.
        /// </summary>
        ConfirmationResult ConfirmationResult {get;}

        /// <summary>
        /// Set once the message has been shown in any display; AlreadyDisplayedInMessageBox tracks
        /// the message box case on its own.
        /// </summary>
        bool AlreadyDisplayed {get; set;}

        /// <summary>
        /// True, if the message has already been displayed in a MessageBox
        /// </summary>
        bool AlreadyDisplayedInMessageBox {get; set;}

        /// <summary>
        /// Returns the username of the user with which the application was started.
        /// </summary>
        string Username { get; }
        
        /// <summary>
        /// Reading the values of non-standard attributes. Note that neither is the returned array defensive copy
        /// nor is it allowed to modify the content.
        /// </summary>
        string[] AttributeList {get;}
        
        /// <summary>
        /// Returns the parent message or null
        /// </summary>
        IMessageCell ParentMessage { get; }

        /// <summary>
        /// Returns the list of child messages or null
        /// </summary>
        IMessageList ChildrenMessage { get; }

        /// <summary>
        /// Flushes this message and all its childen according to the specified display strategy in the specified feedback context
        /// </summary>
        void FlushDelayed(IFeedbackContext context, DisplayStrategy displayStrategy);

        /// <summary>
        /// Exports this message to the specified XML document.
        /// </summary>
        /// <param name="xmlWriter">the XML document</param>
        /// <returns>true if successful</returns>
        bool ExportToFile (XmlTextWriter xmlWriter);
        
        /// <summary>
        /// Exports this message to the specified stream.
        /// </summary>
        /// <param name="fileStream">the stream</param>
        /// <returns>true if successful</returns>
        bool ExportToFile (FileStream fileStream);
        
        /// <summary>
        /// Returns the value of the named attribute or null
        /// </summary>
        object GetAttribute(string key);

        #region Obsolete Methods not needed anymore

        /// <summary>
        /// The text of the message in the currently active language
        /// </summary>
        [Obsolete("This member will be removed in V15. Let Text.ToString() be used instead.")]
        string TextString {get;}

        /// <summary>
        /// The detailed text of the message in the currently active language.
        /// </summary>
        [Obsolete("This member will be removed in V15. Let DetailText.ToString() be used instead.")]
        string DetailTextString { get;}

        /// <summary>
        /// This method returns true, if the detailed text for the message contains the message core information.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        bool DetailedTextContainsCoreInfo {get;}

        /// <summary>
        /// This method returns the message listview text of the message in the currently active language.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available since it is not really what is displayed as a message list view text.")]
        string MessageListViewText {get;}

        /// <summary>
        /// The title of the message in the currently active language
        /// </summary>
        [Obsolete("This member will be removed in V15. Let Title.ToString() be used instead")]
        string TitleString {get;}
        
        /// <summary>
        /// The number of buttons required in a message box
        /// </summary>
        [Obsolete("This member will be removed in V15. Let the property Buttons be used to determine the number.")]
        int ButtonCount {get;}
        
        /// <summary>
        /// The default result, i.e. the button that is supposed to be pressed in the message box
        /// </summary>
        [Obsolete("This member will be removed in V15. Let the property DefaultResult be used instead.")]
        int DefaultButton {get;}
        
        /// <summary>
        /// The automatic result button to be pressed if the dialog is not displayed.
        /// </summary>
        [Obsolete("This member will be removed in V15. Let the property AutoButton be used instead.")]
        int SelectionIfInvisibleButton {get;}
        
        /// <summary>
        /// The displayed string of the help button as defined by the sender of the message. May be 
        /// empty.
        /// </summary>
        [Obsolete("This member will be removed in V15. Let HelpButtonText.ToString() be used instead.")]
        string HelpButtonTextString {get;}

        /// <summary>
        /// The (optional) text of the detail button as defined by the sender of the message. May be 
        /// empty.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available since the Detail button is no longer supported.")]
        MultiLanguageString DetailButtonText {get;}

        /// <summary>
        /// The displayed string of the detail button as defined by the sender of the message. May be 
        /// empty.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available since the Detail button is no longer supported.")]
        string DetailButtonTextString {get;}

        /// <summary>
        /// The text of the displayAgainCheck's label
        /// </summary>
        [Obsolete("This member will be removed in V15. Let DisplayAgainCheckLabelText.ToString() be used instead.")]
        string DisplayAgainCheckLabelTextString {get;}
        
        /// <summary>
        /// Returns the label of the input field for the case that the message is an input requesting message. 
        /// </summary>
        [Obsolete("This member will be removed in V15. Let UserInputLabel.ToString() be used instead.")]
        string UserInputLabelString {get;}
        
        
        /// <summary>
        /// Returns the actual result button the user has selected.
        /// </summary>
        [Obsolete("This member will be removed in V15. Let the property ConfirmationResult be used instead.")]
        string Result {set; get;}
        
        /// <summary>
        /// Returns the actual result button index the user has selected.
        /// </summary>
        [Obsolete("This member will be removed in V15. Let the property ConfirmationResult be used instead.")]
        int ResultIndex {set; get;}

        /// <summary>
        /// Specifies wether the details button is displayed.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available since the Detail button is no longer supported.")]
        bool DetailsButton {get; set;}
        
        /// <summary>
        /// Returns the button text at the given index as defined by the sender of the message or an empty string if no
        /// text was defined for this button.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        MultiLanguageString GetButtonText(int index);

        /// <summary>
        /// Returns the button text identified by the given identifier.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        MultiLanguageString GetButtonText(string resourceId);

        /// <summary>
        /// Returns the button text at the given index as defined by the sender of the message or an empty string if no
        /// text was defined for this button.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        string GetButtonTextString(int index);

        /// <summary>
        /// Returns the button text identified by the given identifier as defined by the sender of the message or an empty 
        /// string if 
        /// no text was defined for this button.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        string GetButtonTextString(string resourceId);
        
        /// <summary>
        /// Returns the button resource identifier at the given index as defined by the sender of the message or an empty string if no
        /// text was defined for this button.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        string GetButtonResourceId(int index);
        
        /// <summary>
        /// Returns the button resource identifier of the button with the given button label.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        string GetButtonResourceId(string buttonText);
        
        /// <summary>
        /// Returns all available button texts of this message or an empty set if no texts were defined.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        MultiLanguageString[] GetButtonTexts();
        
        /// <summary>
        /// Returns all available button texts of this message or an empty set if no texts were defined.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        string[] GetButtonTextsString();

        /// <summary>
        /// Returns the button index of a button with a given identifier. This method is primarily supposed to
        /// be used in ButtonTextCallbacks as defined by the IMessageBox interface.
        /// </summary>
        [Obsolete("This member will be removed in V15. No replacement will be available.")]
        int GetButtonIndex(string buttonResourceId);
        #endregion
    }
}
