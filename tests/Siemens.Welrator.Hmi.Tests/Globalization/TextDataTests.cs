using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Globalization
{
    // Text data: a text of an HMI object is created in the project's store below the object, in
    // the category asked for, with its default text; it keeps a text per culture, and the object's text
    // data access hands it back by property name and deletes it once no property holds it.
    public class TextDataTests
    {
        private static readonly CultureInfo s_English = new CultureInfo("en-US");
        private static readonly CultureInfo s_German = new CultureInfo("de-DE");

        [Fact]
        public void ATextOfAnHmiObjectIsStoredAndReadBackPerCulture()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject widget = project.CreateObject(project.RegisterType("Test.Widget"), "Widget");
                IHmiObject hmiObject = project.HmiObject(widget);
                IFtmlCompressionStrategy strategy = FtmlCompressionFactory.GetStrategy(null);

                ICoreText text = HmiTextDataFactory.Create(hmiObject.CoreObject, "Caption", "Start", "HMICommentTC");

                Assert.Same(widget, text.GetParent());
                Assert.Equal("HMICommentTC", HmiTextCategoryService.GetCategoryNameFromCoreTextCategory(text.Category));
                Assert.Equal("Start", text.Text);
                IRelationInfo relation = widget.GetObjectType().GetBestMatchingRelation(text.GetObjectType(), RelationRole.Target);
                Assert.Same(text, widget.GetLinkedObjects(relation.Id).Cast<ICoreObject>().Single());

                HmiTextHelper.WriteCoreText(text, "Start", s_English, false, strategy);
                HmiTextHelper.WriteCoreText(text, "Anfang", s_German, false, strategy);
                Assert.Equal("Start", HmiTextHelper.ReadCoreText(text, s_English, false, strategy));
                Assert.Equal("Anfang", HmiTextHelper.ReadCoreText(text, s_German, false, strategy));

                var access = new CommonTextDataAccess(project.Context, widget);
                access.SetHandle("Caption", project.Context.GetHandle(text));
                HmiObjectHandle handle = new CommonTextDataAccess(project.Context, widget).GetHandle("Caption");
                Assert.Same(text, handle.CoreObject);

                // A text that the object's property no longer holds is deleted from the store.
                access.SetHandle("Caption", HmiObjectHandle.Empty);
                Assert.True(text.IsDeleted);
                Assert.True(access.GetHandle("Caption").IsEmpty);
                Assert.Empty(widget.GetLinkedObjects(relation.Id).Cast<ICoreObject>());
            }
        }

        [Fact]
        public void AFieldOfNoProjectLanguageIsRemovedFromTheDefaultText()
        {
            using (var project = new ProjectContext())
            {
                const string text = "<text><body>Tank <field ref=\"1\"/> at <field ref=\"2\"/></body><fieldinfos><fieldinfo id=\"1\" keyword=\"false\" name=\"Level\"/><fieldinfo id=\"2\" keyword=\"false\" name=\"Heat\"/></fieldinfos></text>";
                var fields = new System.Collections.Generic.List<FieldInfoIndex> { new FieldInfoIndex(new FieldInfo(1, false, "Level"), "field:0") };
                string synchronized;
                bool textsChanged;

                // The project's languages come from the language DLC: here only the text's own.
                Assert.True(FormattedTextFieldSynchronizer.SynchronizeDefaultText(text, new[] { CultureInfo.CurrentUICulture }, out synchronized, out textsChanged, fields, project.WorkingContext));
                Assert.Contains("Level", synchronized);
                Assert.DoesNotContain("Heat", synchronized);
            }
        }
    }
}
