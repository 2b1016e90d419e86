namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Called by a <see cref="HmiObjectDirector"/> before it walks a root object.
    /// </summary>
    /// <param name="rootObject">The root object.</param>
    /// <returns>false to skip the root object.</returns>
    public delegate bool BeforeIteratingRootObjectCallback(IHmiObject rootObject);
}
