/*
 * Internal, disposable resolver whose generic Get yields an instance of any requested type T.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.BrowsablePropertyContainerExtender
{
    [InternalUse]
    internal interface IDependencyResolver : IDisposable
    {
        T Get<T> ();
    }
}
