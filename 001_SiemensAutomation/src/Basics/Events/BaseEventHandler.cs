using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
  /// <summary>
  /// Subscriber-Provider-Class for Simple Events
  /// </summary>
  /// <remarks>
  /// Usage: Create Instance. Define - and subscribe - a delegate at targets-List.
  /// GetDelegate will give you the "delegate" for subscripting, 
  /// wich redirects target-calls to the all subscriber
  /// 
  /// </remarks>
  [PublicUse]
  public class BaseEventHandler
  {
    /// <summary>
    /// Unset when the parameterless constructor is used, so HandleEvent then does
    /// nothing.
    /// </summary>
    private EventTargets m_Targets;
    private Delegate m_EventDelegate;

    /// <returns>
    /// a delegate wich will call all target-handler
    /// </returns>
    public Delegate GetDelegate(Type delegateType)
    {
      // The delegate is created once and cached. Later calls return it even when a different
      // delegateType is passed.
      if (m_EventDelegate == null)
      {
        // It binds by name to an instance method "HandleEventImpl" on the runtime type, whose
        // signature must match delegateType or creation fails.
        m_EventDelegate = Delegate.CreateDelegate( delegateType, this, "HandleEventImpl" );
      }

      return m_EventDelegate;
    }


    /// <summary>
    /// Handles the Event and will call all subscribers
    /// </summary>
    protected void HandleEvent(object sender, EventArgs e)
    {
      // All subscribers are reached through the target list.
      if (m_Targets != null)
        m_Targets.Invoke(sender, e);
    }

    /// <summary>
    /// Constructor for empty Target-List
    /// </summary>
    protected BaseEventHandler()
    { }

    /// <summary>
    /// Constructor with init-targets
    /// </summary>
    protected BaseEventHandler(EventTargets targets)
    {
      m_Targets = targets;

    }
  }
}
