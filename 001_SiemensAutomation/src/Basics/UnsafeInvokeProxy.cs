using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// This abstract class is an proxy for an unsafe
/// invocation of an delegate and is needed to
/// ensure compatipility between the generated
/// assemblies in Visual C++ 9 and Visual C++ 10.
/// </summary>
[Private]
public abstract class UnsafeInvokeProxy
{
    /// <summary>
    /// Invokes the given function pointer to an function with the
    /// following signature:
    /// dynamic_cast&lt;System::Void&gt;(__clrcall *)(Siemens::Automation::CommonUserInterface::GraphCanvas::PropertyChangedEventArgs^)
    /// The target - where the function belongs to is given as object.
    /// The first argument of the function is given as object.
    /// </summary>
    /// <param name="target">The target of the function.</param>
    /// <param name="sender">The first argument of the function.</param>
    /// <param name="e">The second argument of the function.</param>
    /// <param name="functionPtr">The function to be invoked.</param>
    public abstract void Invoke (object target, object sender, object e, IntPtr functionPtr);

    /// <summary>
    /// Invokes the given functionPtr to an static function with the
    /// following signature:
    /// dynamic_cast &lt;System::Void&gt;(__clrcall *)(System::Object^, Siemens::Automation::CommonUserInterface::GraphCanvas::PropertyChangedEventArgs^)
    /// The first argument of the function is given as object.
    /// </summary>
    /// <param name="sender">The first argument of the function.</param>
    /// <param name="e">The second argument of the function.</param>
    /// <param name="functionPtr">The function to be invoked.</param>
    public abstract void InvokeStatic (object sender, object e, IntPtr functionPtr);
}
