using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides the interface for the HmiTagDataTypeFilter and the HmiDataTypeCollection
    /// </summary>
    public interface IHmiDataTypeFilter
    {
        /// <summary>
        /// creates the generator expressionTree
        /// </summary>
        object GetExpressionTree(IExpressionTreeGenerator treeGenerator, object subExpressionForSimpleTags, object subExpressionForMemberTags, object subExpressionForArrayTags, object subExpressionForIntegratedTags);
    }
}
