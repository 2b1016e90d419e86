// Stand-in for the host object model's event proxy arguments (Siemens.Automation.ObjectFrame.PEEventProxyEventArgs):
// what a host event proxy hands to the real listener of a model change: the kind of change and the ids
// of the objects it touched.
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.ObjectFrame
{
    public class PEEventProxyEventArgs : EventArgs
    {
        public PEEventProxyEventArgs(ModelChangeTypes modelChangeTypes, IList<ObjectId> affectedObjects)
        {
            ModelChangeTypes = modelChangeTypes;
            AffectedObjects = affectedObjects;
        }

        /// <summary>The kind of change the proxy reports.</summary>
        public ModelChangeTypes ModelChangeTypes { get; private set; }

        /// <summary>The ids of the objects the change touched.</summary>
        public IList<ObjectId> AffectedObjects { get; private set; }
    }
}
