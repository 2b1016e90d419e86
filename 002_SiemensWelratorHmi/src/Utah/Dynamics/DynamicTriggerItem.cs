/*
 * Serializable value type that pairs a trigger handle with a cycle handle and a Guid identifying
 * the pair. All three fields can be changed through their properties.
 */
namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
  using System;

  [Serializable]
  public struct DynamicTriggerItem
  {
    private Common.Base.HmiObjectHandle cycleHandle;
    private Common.Base.HmiObjectHandle triggerHandle;
    private Guid internalIdentification;

    public DynamicTriggerItem(Common.Base.HmiObjectHandle triggerHandle, Common.Base.HmiObjectHandle cycleHandle)
    {
      this.triggerHandle = triggerHandle;
      this.cycleHandle = cycleHandle;
      // A fresh Guid is generated here, so two items built from the same handles still differ in
      // InternalIdentification.
      this.internalIdentification = Guid.NewGuid();
    }

    /// <summary>
    /// Keeps the given identity instead of generating one. The parameterless struct default leaves
    /// all three fields at their defaults, including Guid.Empty.
    /// </summary>
    public DynamicTriggerItem(Common.Base.HmiObjectHandle triggerHandle, Common.Base.HmiObjectHandle cycleHandle, Guid internalIdentification)
    {
      this.triggerHandle = triggerHandle;
      this.cycleHandle = cycleHandle;
      this.internalIdentification = internalIdentification;
    }

    /// <summary>
    /// As a struct, setting a property on a copy, such as one read out of a collection, changes
    /// only that copy.
    /// </summary>
    public Common.Base.HmiObjectHandle CycleHandle
    {
      get
      {
        return this.cycleHandle;
      }
      set
      {
        this.cycleHandle = value;
      }
    }

    public Common.Base.HmiObjectHandle TriggerHandle
    {
      get
      {
        return this.triggerHandle;
      }
      set
      {
        this.triggerHandle = value;
      }
    }

    public Guid InternalIdentification
    {
      get
      {
        return this.internalIdentification;
      }

      set
      {
        this.internalIdentification = value;
      }
    }
  }
}
