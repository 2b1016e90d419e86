/*
 * Tests the property set-value command target, loaded as a DLC in a persistence context under a
 * root context. Commands are created through the command processor with this target attached.
 * "Common.SetProperties" takes a list of objects and a dictionary of property names to values.
 * "Common.SetProperty" takes one property and a new value. The results are read back through the
 * IPropertyContainer of TestBrowsable objects.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Tests.Browsing;
using Siemens.Automation.CommonServices;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    public sealed class PEPropertySetValueCmdTargetTests : System.IDisposable
    {
        // The contexts as the start creates them: the root context and a persistence context below it.
        private readonly WorkingContext m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
        private readonly WorkingContext m_Context;
        private readonly ICommandProcessor m_Processor;
        private readonly ICommandTarget m_Target;

        public PEPropertySetValueCmdTargetTests()
        {
            m_Root.AutoLoadDlcs();
            m_Context = new WorkingContext(m_Root, WorkingContextEnvironment.Persistence, null);
            m_Processor = (ICommandProcessor)m_Context.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
            m_Target = (ICommandTarget)m_Context.DlcManager.Load("Siemens.Automation.Basics.DataBinding.PEPropertySetValueCmdTarget", true);
        }

        public void Dispose()
        {
            // The child context is closed before its root.
            m_Context.Close();
            m_Root.Close();
        }

        /// <summary>
        /// Each command is created with m_Target as its target.
        /// </summary>
        private ICommand Create(string id, IList objects, NameObjectCollection arguments) =>
            m_Processor.CreateCommand(id, objects, arguments, m_Target);

        [Fact]
        public void SetPropertyCommandsWriteThroughAdaptersAndDescribeThemselves()
        {
            var a = new TestBrowsable("a", 1);
            var b = new TestBrowsable("b", 2);
            var properties = new NameObjectCollection();
            // The single entry sets Size to 5 on both a and b; the test checks b.
            properties.Add("Properties", new Dictionary<string, object> { { "Size", 5 } });
            ICommand setProperties = Create("Common.SetProperties", new[] { a, b }, properties);

            m_Processor.Execute(setProperties);
            Assert.Equal(5, ((IPropertyContainer)b)["Size"].PropertyValue);

            // The argument collection carries a's Name property and the new value "c". Afterwards
            // a.ToString is expected to show the new name.
            ICommand setProperty = Create("Common.SetProperty", new[] { a }, new PEPropertySetValueCmdArgsCollection(((IPropertyContainer)a)["Name"], "c"));
            m_Processor.Execute(setProperty);
            Assert.Equal("c", a.ToString());

            m_Target.GetDescription(setProperties, out var simple, out _, out _);
            // The simple description is expected to read "Set properties of Item".
            Assert.Equal("Set properties of Item", simple.ToString());
        }

        [Fact]
        public void AnEmptyPropertySetIsRefused()
        {
            var properties = new NameObjectCollection();
            properties.Add("Properties", new Dictionary<string, object>());

            // Execute is called on the target directly, and an empty property dictionary is
            // expected to throw ArgumentException.
            Assert.Throws<System.ArgumentException>(() => m_Target.Execute(Create("Common.SetProperties", new[] { new TestBrowsable("a") }, properties)));
        }
    }
}
