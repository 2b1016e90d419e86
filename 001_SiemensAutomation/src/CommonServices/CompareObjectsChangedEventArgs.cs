/*
 * Event arguments carrying a single CompareObjects reference, stored once by the constructor and
 * returned unchanged by ObjectsChanged; a null argument is stored as is.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public class CompareObjectsChangedEventArgs : EventArgs
    {
        private readonly CompareObjects m_ChangedObject;

        public CompareObjects ObjectsChanged { get { return m_ChangedObject; } }

        public CompareObjectsChangedEventArgs( CompareObjects changedObject ) 
        {
            m_ChangedObject = changedObject;
        }
    }
}
