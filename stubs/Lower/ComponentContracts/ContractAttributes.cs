// Stand-in for the host's Siemens.Automation.ComponentContracts assembly: the marker attributes
// with which the code declares who may use or implement a type. They carry no behaviour.
using System;

namespace Siemens.Automation.ComponentContracts
{
    /// <summary>How far a public use is meant.</summary>
    public enum PublicUseKind { Default, InternalOnly }

    /// <summary>How far a public implementation is meant.</summary>
    public enum PublicImplementsKind { Default, InternalOnly }

    /// <summary>The type may be used by other components.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class PublicUseAttribute : Attribute
    {
        public PublicUseAttribute() { }
        public PublicUseAttribute(PublicUseKind kind) { Kind = kind; }
        public PublicUseKind Kind { get; }
    }

    /// <summary>The type may be implemented by other components.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class PublicImplementsAttribute : Attribute
    {
        public PublicImplementsAttribute() { }
        public PublicImplementsAttribute(PublicImplementsKind kind) { Kind = kind; }
        public PublicImplementsKind Kind { get; }
    }

    /// <summary>The type may be used inside the product only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class InternalUseAttribute : Attribute { }

    /// <summary>The type may be implemented inside the product only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class InternalImplementsAttribute : Attribute { }

    /// <summary>The type is private to its component.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class PrivateAttribute : Attribute { }

    /// <summary>Conflicting contract declarations are allowed.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class AllowConflictsAttribute : Attribute
    {
        public AllowConflictsAttribute() { }
        public AllowConflictsAttribute(string reason) { }
    }
}
