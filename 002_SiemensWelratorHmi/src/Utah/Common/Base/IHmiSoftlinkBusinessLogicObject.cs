namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A business logic object reached through a softlink.
    /// </summary>
    public interface IHmiSoftlinkBusinessLogicObject
    {
        HmiSoftlink Softlink { get; }
    }
}
