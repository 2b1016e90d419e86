/*
 * Event handler signature that carries the Basics ListChangedEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public delegate void ListChangedEventHandler(object sender, ListChangedEventArgs e);
}
