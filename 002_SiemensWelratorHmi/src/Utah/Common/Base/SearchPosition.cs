namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A place in the texts that a find/replace view searches; the view that implements
    /// IFindReplaceBase gives it out and reads it back.
    /// </summary>
    public struct SearchPosition
    {
    }
}
