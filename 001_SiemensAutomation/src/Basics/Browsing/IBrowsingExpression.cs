/*
 * A named expression that either evaluates directly against a browsable or yields a tree built by
 * a supplied generator.
 */
using Siemens.Automation.ComponentContracts;
namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsingExpression
    {
        string Name { get; }
        object Evaluate(IBrowsable browsable);
        object GetExpressionTree(IExpressionTreeGenerator generator);
    }
}
