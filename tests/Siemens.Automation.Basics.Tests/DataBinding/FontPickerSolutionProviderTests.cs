using System.Drawing;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    // Job 9: a font picker solution provider is asked for the services a property editor asks for.
    public class FontPickerSolutionProviderTests
    {
        [Fact]
        public void AProviderThatIsNoValidatorOffersNone()
        {
            var provider = new FontPickerSolutionProvider(new Font[0]);

            Assert.Null(provider.GetService(typeof(IPropertyValidateValue)));
        }
    }
}
