namespace Siemens.Welrator.Hmi.BL.Common.ModernUI.PartsCollection
{
    /// <summary>
    /// Marks a list that a parts collection can show: it raises its changes as <see cref="PartsCollectionEventArgs"/>.
    /// </summary>
    public interface IPartsCollectionSupport
    {
    }
}
