// Stand-in for the host's common attributes (Siemens.Automation.Basics.CommonAttributes): markers
// for members with performance costs or for test use, and the debugger view of collections.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Siemens.Automation.Basics.CommonAttributes
{
    /// <summary>The member may cost much time or memory.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class PossiblePerformanceDegradationAttribute : Attribute
    {
        public PossiblePerformanceDegradationAttribute(string reason) { Reason = reason; }
        public string Reason { get; }
    }

    /// <summary>The member is meant for tests only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class TestingOnlyAttribute : Attribute { }

    /// <summary>Shows a collection's items in the debugger.</summary>
    public sealed class CollectionDebugView<T>
    {
        private readonly IEnumerable<T> m_Collection;

        public CollectionDebugView(IEnumerable<T> collection) { m_Collection = collection; }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items => m_Collection.ToArray();
    }
}
