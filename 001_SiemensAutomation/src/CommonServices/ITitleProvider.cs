/*
 * Supplies a single title as a MultiLanguageString.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices {
    [PrivateAttribute]
    public interface ITitleProvider {
        MultiLanguageString TitleMultiLanguageString {get;}
    }
}
