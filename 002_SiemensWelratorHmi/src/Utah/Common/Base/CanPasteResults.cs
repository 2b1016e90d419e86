namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How copied objects can be pasted into a target.
    /// </summary>
    public enum CanPasteResults
    {
        Impossible,
        AsChild,
        AsSibling,
        AsReference
    }
}
