/*
 * Drives the feedback service through a real application context. Each test creates the context,
 * loads its DLCs and the service, and installs a recording message box so that no window appears.
 * Messages are picked by a service id and a message id, then logged into a feedback context with a
 * display strategy. They are then checked in the active message list, in the box, in the
 * do-not-show-again state or in exported files. Dispose detaches the box before closing the
 * context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Feedback
{
    // The feedback service as the program loads it, with the messages of out/Meta/FeedbackService
    // and a message box of the host that records what it shows and presses the default button.
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class FeedbackServiceTests : IDisposable
    {
        /// <summary>
        /// This service id's messages include the information message that is shown in a box.
        /// </summary>
        private const string c_ImportService = "Siemens.Automation.FrameApplication.SettingsEditor.SettingsPages.ImportSettings";
        /// <summary>
        /// This service id's messages include the corporate-settings warnings used for list logging
        /// and export.
        /// </summary>
        private const string c_SettingService = "Automation-CommonServices-SettingService";
        private readonly WorkingContext m_Context;
        private readonly IFeedbackService m_Feedback;
        /// <summary>
        /// The constructor assigns this box to the service, so every box the service shows during a
        /// test is recorded here.
        /// </summary>
        private readonly RecordingMessageBox m_Box = new RecordingMessageBox();

        public FeedbackServiceTests()
        {
            m_Context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            m_Context.AutoLoadDlcs();
            m_Feedback = (IFeedbackService)m_Context.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            m_Feedback.MessageBoxObject = m_Box;
        }

        public void Dispose()
        {
            m_Feedback.MessageBoxObject = null;
            m_Context.Close();
        }

        /// <summary>
        /// Answers each message at once with its default button and keeps every cell it was asked
        /// to show.
        /// </summary>
        private sealed class RecordingMessageBox : IMessageBox
        {
            public readonly List<IMessageCell> Shown = new List<IMessageCell>();
            /// <summary>
            /// A test sets this before logging, and Show copies it into CheckboxValue as the user's
            /// answer to do not show again.
            /// </summary>
            public bool CheckDoNotShowAgain;

            public IMessageCell MessageCell { get; set; }
            public IFeedbackContext FeedbackContext { get; set; }
            public MessageBoxIcon Icon { get; set; }
            public string EditText { get; set; }
            public bool CheckboxValue { get; set; }
            public string Result { get; private set; }
            public int ResultIndex { get; private set; }
            public void SetNoCloseWindowButtons(params string[] buttonResourceIds) { }
            public string[] GetNoCloseWindowButtons() => new string[0];
            /// <summary>
            /// The accessors are empty, so this box never raises ButtonPressed; Show returns its
            /// answer directly.
            /// </summary>
            public event ButtonPressedEventHandler ButtonPressed { add { } remove { } }
            public void Dispose() { }

            /// <summary>
            /// MessageCell must be set before Show is called. The result is the resource id of the
            /// cell's default button, and ResultIndex is that button's index.
            /// </summary>
            public string Show()
            {
                Shown.Add(MessageCell);
                CheckboxValue = CheckDoNotShowAgain;
#pragma warning disable 618
                ResultIndex = MessageCell.DefaultButton;
                Result = MessageCell.GetButtonResourceId(ResultIndex);
#pragma warning restore 618
                return Result;
            }
        }

        [Fact]
        public void ALoggedMessageIsReadFromTheMessageListOfItsContext()
        {
            IFeedbackContext context = m_Feedback.CreateFeedbackContext("test");
            IMessageList list = context.InitActiveMessageList();

            // The test expects a message logged with MessageListForce to land in the active list
            // and not in the box.
            IMessageCell message = context.Log(c_SettingService, "MsgNoValidCorporateSettingsFile", DisplayStrategy.MessageListForce, new MessageCellParameters(null));

            // InitActiveMessageList was called before Log, so the cell appears in this list.
            Assert.Contains(message, list.Cast<IMessageCell>());
            Assert.Equal(MessageClass.Warning, message.FeedbackMessageClass);
            Assert.Equal("The corporate settings file is not valid and was not applied.", message.Text.ToString());
            Assert.Empty(m_Box.Shown);
        }

        [Fact]
        public void AMessageBoxIsAnsweredAndDoNotShowAgainIsRemembered()
        {
            m_Box.CheckDoNotShowAgain = true;
            // The first log forces a box, which answers with its default button and ticks do not
            // show again. The second log of the same message uses the default strategy and is
            // expected to show no box, yet it still carries Ok.
            IMessageCell first = m_Feedback.DefaultContext.Log(c_ImportService, "InformationMessage_ManuallyImportedfileReadSucessfully", DisplayStrategy.MessageBoxForce, new MessageCellParameters(null));
            IMessageCell second = m_Feedback.DefaultContext.Log(c_ImportService, "InformationMessage_ManuallyImportedfileReadSucessfully", DisplayStrategy.Default, new MessageCellParameters(null));

            Assert.Equal(new[] { first }, m_Box.Shown);
            Assert.Equal(ConfirmationResult.Ok, first.ConfirmationResult);
            Assert.Equal(ConfirmationResult.Ok, second.ConfirmationResult);
            Assert.True(m_Feedback.GetDoNotShowAgainState(first.Id));
            m_Feedback.EnableAllFeedbacks();
        }

        [Fact]
        public void AMessageListIsExportedToXmlAndCsv()
        {
            IFeedbackContext context = m_Feedback.CreateFeedbackContext("export");
            IMessageList list = context.InitActiveMessageList();
            context.Log(c_SettingService, "MsgNotAbleToOpenCorporateSettingsFile", DisplayStrategy.MessageListForce, new MessageCellParameters(null));
            // Both target files exist, empty, before the export, and ExportToFile is expected to
            // write them and return true.
            string xml = Path.GetTempFileName();
            string csv = Path.GetTempFileName();

            Assert.True(list.ExportToFile(FileFormat.XML, xml));
            Assert.True(list.ExportToFile(FileFormat.CSV, csv));

            Assert.Contains("<Text>The corporate settings file could not be opened.</Text>", File.ReadAllText(xml));
            // In the CSV export a line starts with the message class of the warning, followed by a
            // semicolon separator.
            Assert.StartsWith("Warning;", File.ReadAllText(csv));
        }

        [Fact]
        public void AnUnknownMessageIsNotLogged()
        {
            // For a message id with no resource, Log returns null instead of throwing.
            Assert.Null(m_Feedback.DefaultContext.Log(c_SettingService, "NoSuchMessage", DisplayStrategy.MessageListForce, new MessageCellParameters(null)));
        }
    }
}
