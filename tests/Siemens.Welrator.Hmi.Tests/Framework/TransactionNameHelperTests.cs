using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Framework
{
    // The framework's transaction names, as the property grid asks for them: one object's name
    // is the text of the id, several objects' the text of the id's plural.
    public class TransactionNameHelperTests
    {
        [Fact]
        public void OneObjectGetsTheSingularTextAndSeveralThePlural()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Names.Widget");
                object first = project.HmiObject(project.CreateObject(type, "First"));
                object second = project.HmiObject(project.CreateObject(type, "Second"));

                MultiLanguageString one = TransactionNameHelper.CreateTransactionName(new[] { first }, CommonTransactionNames.EditExtProperty, "Comment");
                MultiLanguageString two = TransactionNameHelper.CreateTransactionName(new[] { first, second }, CommonTransactionNames.EditExtProperty, "Comment");

                Assert.EndsWith("/Undo.EditExtProperty", one.UniqueId);
                Assert.EndsWith("/Undo.EditExtProperty.Plural", two.UniqueId);
            }
        }
    }
}
