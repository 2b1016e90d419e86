// Stand-in for the host's object conversion hooks (Siemens.Automation.ObjectFrame.Conversion): a business
// logic object that implements IConvertInstanceHook is asked whether a copied host object is converted.
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.Automation.ObjectFrame.Conversion
{
    /// <summary>What the conversion knows about the conversion it runs.</summary>
    public interface IConvertInfo
    {
    }

    /// <summary>Asked before a copied host object is converted; false stops its conversion.</summary>
    public interface IConvertInstanceHook : ICoreHook
    {
        bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo);
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The list of differences of an instance from its type, which the delta service keeps (stand-in).</summary>
    public interface IDeltaList
    {
    }
}
