namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Called by a <see cref="HmiObjectDirector"/> after it has walked a root object.
    /// </summary>
    /// <param name="rootObject">The root object (the object a system folder redirects to).</param>
    public delegate void AfterIteratingRootObjectCallback(IHmiObject rootObject);
}
