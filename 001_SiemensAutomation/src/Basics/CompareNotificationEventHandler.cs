namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Represents the method that handles the construction of a service.
    /// </summary>
    [ComponentContracts.PublicUse]
    public delegate void ConstructServiceEventHandler(object sender, ConstructServiceEventArgs e);
}
