/*
 * The test builds application and project working contexts and swaps the feedback service's
 * message box for a recording one. It then registers the device type if it is absent and creates a
 * device in the project's store. The licence check runs through HostUiThread, so it executes on
 * the synchronizer's thread and any exception comes back to the test thread. The checker is
 * disposed and the message box reset before the asserts. The finally block then closes the
 * contexts, child first.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Licensing;
using Siemens.Welrator.Hmi.Utah.Device;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Licensing
{
    // The licence check of a device stays in force; with no licence installed the validator that
    // the checker loads refuses, and so does the check, which shows the critical licensing error. The
    // check runs on the synchronizer's thread, as the host's UI thread runs it.
    public class LicenseCheckerTests
    {
        [Fact]
        public void ADeviceWithoutLicenceIsRefusedAndTheErrorShown()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            var project = new WorkingContext(root, WorkingContextEnvironment.Project, null);
            var box = new RecordingMessageBox();
            try
            {
                root.AutoLoadDlcs();
                project.AutoLoadDlcs();
                // The feedback service is fetched by name through the project's platform service
                // container.
                var feedback = (IFeedbackService)((IPlatformServiceContainer)project).GetService("Siemens.Automation.CommonServices.FeedbackService");
                // Messages the feedback service shows now reach the recording box, so no window
                // opens and the test can inspect them.
                feedback.MessageBoxObject = box;
                var store = (CoreContext)project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
                // Looked up first and registered only when the meta system lacks it, so the test
                // works whether or not a loaded DLC registered the device type.
                var deviceType = store.MetaSystem.GetObjectType(HmiDeviceData.FullName) ?? store.MetaSystem.RegisterObjectType(HmiDeviceData.FullName, null);
                ICoreObject device = store.CreateInstance(deviceType, store.EnvironmentRootObject, null);
                var checker = new LicenseChecker(project);
                // Starts as true, so the false asserted below can only come from the check itself.
                bool licensed = true;
                HostUiThread.Run(project, () => licensed = checker.DoLicenseCheck(device));
                checker.Dispose();
                feedback.MessageBoxObject = null;

                Assert.False(licensed);
                // Exactly one message must have been shown; Single fails on none or several.
                IMessageCell shown = Assert.Single(box.Shown);
                Assert.Equal(MessageClass.Error, shown.FeedbackMessageClass);
                Assert.Contains("The device cannot be used", shown.Text.ToString());
            }
            finally
            {
                // Child context closed before its parent, even when an assert above fails.
                project.Close();
                root.Close();
            }
        }

        /// <summary>The host's message box: records what it shows and presses the default button.</summary>
        private sealed class RecordingMessageBox : IMessageBox
        {
            /// <summary>
            /// Every cell passed to Show, in call order.
            /// </summary>
            public readonly List<IMessageCell> Shown = new List<IMessageCell>();
            public IMessageCell MessageCell { get; set; }
            public IFeedbackContext FeedbackContext { get; set; }
            public MessageBoxIcon Icon { get; set; }
            public string EditText { get; set; }
            public bool CheckboxValue { get; set; }
            /// <summary>
            /// Set only by Show, as the button the host would report as pressed.
            /// </summary>
            public string Result { get; private set; }
            public int ResultIndex { get; private set; }
            /// <summary>
            /// Members the check does not drive are no-ops.
            /// </summary>
            public void SetNoCloseWindowButtons(params string[] buttonResourceIds) { }
            public string[] GetNoCloseWindowButtons() { return new string[0]; }
            public event ButtonPressedEventHandler ButtonPressed { add { } remove { } }
            public void Dispose() { }

            public string Show()
            {
                // Records the cell before answering, so the test sees it even if the result is
                // unused.
                Shown.Add(MessageCell);
#pragma warning disable 618
                // DefaultButton and GetButtonResourceId are obsolete, hence warning 618 is
                // suppressed around them. The default button's index picks the resource id
                // returned as the result.
                ResultIndex = MessageCell.DefaultButton;
                Result = MessageCell.GetButtonResourceId(ResultIndex);
#pragma warning restore 618
                return Result;
            }
        }
    }
}
