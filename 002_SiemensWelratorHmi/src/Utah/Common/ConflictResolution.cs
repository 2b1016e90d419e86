namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// How a name conflict is resolved when objects of a type are pasted.
    /// </summary>
    public enum ConflictResolution
    {
        NotDefined,
        Automatic
    }
}
