using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// A simple pair type that contains a couple of heterogeneous objects in
/// the two fields Frist and Second.  There is no reason why
/// both types should be heterogeneous.  It's just a generic pair.
/// </summary>
[PublicUse]
public class Pair
{
    /// <summary>
    /// Both slots may hold null and are not type-checked.
    /// </summary>
    private object? m_First;

    private object? m_Second;

    /// <summary>
    /// Gets or sets the first object.
    /// </summary>
    public object? First {
        get => m_First;
        set => m_First = value;
    }

    /// <summary>
    /// Gets or sets the second object.
    /// </summary>
    public object? Second {
        get => m_Second;
        set => m_Second = value;
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="Siemens.Automation.Basics.Pair"/> class.
    /// </summary>
    private Pair ()
    {
        // This constructor cannot be called from outside, so every instance is created with both
        // values supplied.
        m_First = m_Second = null;
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="Siemens.Automation.Basics.Pair"/> class containing
    /// the two items provided.
    /// </summary>
    /// <param name="first">object 1</param>
    /// <param name="second">object 2</param>
    public Pair (object? first, object? second)
    {
        m_First  = first;
        m_Second = second;
    }
}
