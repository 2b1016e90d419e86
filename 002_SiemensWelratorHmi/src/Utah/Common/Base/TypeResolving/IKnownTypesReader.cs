namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    /// <summary>
    /// Reads the list of known types.
    /// </summary>
    internal interface IKnownTypesReader
    {
        KnownTypesDictionary Read();
    }
}
