namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// Gives the object that a redirected property descriptor reads its value from instead of the
    /// component it was asked for.
    /// </summary>
    /// <param name="component">The component the descriptor was asked for.</param>
    /// <returns>The object that holds the property.</returns>
    public delegate object GetRedirectedComponentDelegate(object component);
}
