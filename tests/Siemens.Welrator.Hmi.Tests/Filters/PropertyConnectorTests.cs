using System.Globalization;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Filters
{
    // The property grid's connector reads a property of an HMI object, checks a new value against the
    // object's input constraints, writes it as one command of the context's command processor, and that command
    // is undone by the undo command.
    public class PropertyConnectorTests
    {
        [Fact]
        public void APropertyIsReadCommittedAsACommandAndUndone()
        {
            using (var project = new ProjectContext())
            {
                IHmiObject motor = project.HmiObject(project.CreateObject(project.RegisterType("Test.Filters.Drive"), "Motor_1"));
                var connector = new PropertyConnector(new UITypeAdapter(null, project.Context, motor, "Name"));
                Assert.Equal("Motor_1", connector.Value);
                // The editor checks the new text against the input constraints the object gives for the property.
                HmiMultiLanguageString message;
                Assert.True(connector.GetUserInputConstraints().IsStringValid("Motor_1", "Motor_2", out message));

                ValidationAndCommitStatus status = connector.CommitChanges("Motor_2");

                Assert.True(status.ValueCommitted);
                Assert.Equal("Motor_2", motor.Name);
                Assert.Equal("Motor_2", connector.Value);
                // The undo name of the change is the wording of the framework's transaction names.
                Assert.StartsWith("Change Name of", connector.CreateTransactionName().ToString());
                var processor = (ICommandProcessor)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                Assert.Equal(CommandReturnCodes.Handled, processor.Execute(processor.CreateCommand("Common.Undo")).CommandResult.ReturnCode);
                Assert.Equal("Motor_1", motor.Name);
            }
        }

        [Fact]
        public void ALimitsConvertersAreFoundAndAConstantIsEnteredInTheUsersCulture()
        {
            // The converter a limit names for the property grid is found by its name.
            Assert.IsType<HmiMultiTypeConverter>(System.ComponentModel.TypeDescriptor.GetConverter(typeof(Limit)));
            var converter = new LimitConstantTypeConverter();
            CultureInfo german = CultureInfo.GetCultureInfo("de-DE");

            var limit = (Limit)converter.ConvertFrom(null, german, "1,5");
            Assert.Equal(LimitType.Constant, limit.LimitType);
            Assert.Equal("1.5", limit.Constant);
            Assert.Equal("1,5", converter.ConvertTo(null, german, limit, typeof(string)));
            Assert.Equal(LimitType.Unset, ((Limit)converter.ConvertFrom(null, german, null)).LimitType);
        }

        [Fact]
        public void AFontWithAFractionalSizeKeepsItsSizeInAGermanCulture()
        {
            CultureInfo before = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                var converter = new UIFontTypeConverter();
                string family = System.Drawing.FontFamily.GenericSansSerif.Name;
                using (var font = (System.Drawing.Font)converter.ConvertFrom(null, CultureInfo.CurrentCulture, family + ", 10.5pt"))
                {
                    Assert.Equal(10.5f, font.Size);
                    Assert.Equal(family + ", 10.5pt", converter.ConvertTo(null, CultureInfo.CurrentCulture, font, typeof(string)));
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void TheAdaptersConverterFollowsItsPropertyName()
        {
            var adapter = new UITypeAdapter(null, null, new System.Drawing.Point(1, 2), "X");
            Assert.IsType<System.ComponentModel.Int32Converter>(adapter.TypeConverter);

            adapter.PropertyName = "IsEmpty";

            Assert.IsType<System.ComponentModel.BooleanConverter>(adapter.TypeConverter);
        }
    }
}
