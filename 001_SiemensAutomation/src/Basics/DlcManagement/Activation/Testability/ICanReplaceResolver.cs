/*
 * Declares a private contract for swapping in another resolver and reading back both the original
 * and its replacement.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DlcManagement.Activation.Testability
{
    [Private]
    interface ICanReplaceResolver
    {
        void ReplaceWith(IResolver resolverForTest);
        IResolver OriginalResolver { get; }
        IResolver ReplacedResolver { get; }
    }
}
