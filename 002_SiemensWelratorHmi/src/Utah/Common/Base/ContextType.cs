namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// What a context edits.
    /// </summary>
    public enum ContextType
    {
        Other,
        Project,
        Persistence,
        Screen,
        Faceplate,
        Udt,
        Mastercopy
    }
}
