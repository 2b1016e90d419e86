using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Tests.Browsing;
using Siemens.Automation.Basics.Tests.CommonServices;
using Siemens.Automation.CommonServices;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    public sealed class PEPropertySetValueCmdTargetTests : System.IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private readonly ICommandProcessor m_Processor;
        private readonly ICommandTarget m_Target;

        public PEPropertySetValueCmdTargetTests()
        {
            m_Processor = m_Contexts.Load<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            m_Target = m_Contexts.Load<ICommandTarget>("Siemens.Automation.Basics.DataBinding.PEPropertySetValueCmdTarget");
        }

        public void Dispose() => m_Contexts.Dispose();

        private ICommand Create(string id, IList objects, NameObjectCollection arguments) =>
            m_Processor.CreateCommand(id, objects, arguments, m_Target);

        [Fact]
        public void SetPropertyCommandsWriteThroughTheProcessorAndDescribeThemselves()
        {
            var a = new TestBrowsable("a", 1);
            var b = new TestBrowsable("b", 2);
            var properties = new NameObjectCollection();
            properties.Add("Properties", new Dictionary<string, object> { { "Size", 5 } });
            ICommand setProperties = Create("Common.SetProperties", new[] { a, b }, properties);

            Assert.Equal(CommandReturnCodes.Handled, m_Processor.Execute(setProperties).CommandResult.ReturnCode);
            Assert.Equal(5, ((IPropertyContainer)b)["Size"].PropertyValue);

            ICommand setProperty = Create("Common.SetProperty", new[] { a }, new PEPropertySetValueCmdArgsCollection(((IPropertyContainer)a)["Name"], "c"));
            Assert.Equal(CommandReturnCodes.Handled, m_Processor.Execute(setProperty).CommandResult.ReturnCode);
            Assert.Equal("c", a.ToString());

            m_Target.GetDescription(setProperties, out var simple, out _, out _);
            Assert.Equal("Set properties of Item", simple.ToString());
        }

        [Fact]
        public void AnEmptyPropertySetIsRefused()
        {
            var properties = new NameObjectCollection();
            properties.Add("Properties", new Dictionary<string, object>());

            Assert.Throws<System.ArgumentException>(() => m_Target.Execute(Create("Common.SetProperties", new[] { new TestBrowsable("a") }, properties)));
        }
    }
}
