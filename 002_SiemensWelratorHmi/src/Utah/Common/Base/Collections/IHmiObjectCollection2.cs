namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// A collection of HMI objects whose members can be replaced by index.
    /// </summary>
    public interface IHmiObjectCollection2
    {
        IHmiObject this[int index] { get; set; }

        IHmiObjectMemberSelector MemberSelector { get; }
    }
}
