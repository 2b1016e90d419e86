/*
 * Creates instances through a parameterless constructor, public or not, and wraps any failure in a
 * DlcManagerInitException that names the type. Reset has nothing to clear, since no state is kept.
 */
using System;
using System.Reflection;

namespace Siemens.Automation.Basics
{
    internal sealed class SimpleActivator : IActivationStrategy
    {
        public object Activate(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, null, null, null);
            }
            catch (Exception exception)
            {
                throw new DlcManagerInitException($"Instantiating type {type} failed.", exception);
            }
        }

        public void Reset()
        {
        }
    }
}
