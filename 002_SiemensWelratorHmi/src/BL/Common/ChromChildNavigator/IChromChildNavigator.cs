namespace Siemens.Welrator.Hmi.BL.Common.ChromChildNavigator
{
    /// <summary>
    /// Navigates to the children of an object; the DLCs registered under a keyword supply it through
    /// their IDispatchServiceProvider.
    /// </summary>
    public interface IChromChildNavigator
    {
    }
}
