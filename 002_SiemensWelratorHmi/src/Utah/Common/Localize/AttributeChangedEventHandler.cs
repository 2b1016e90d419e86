namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    /// <summary>
    /// Handles the change of an attribute of a property descriptor.
    /// </summary>
    public delegate void AttributeChangedEventHandler(object sender, AttributeChangedEventArgs args);
}
