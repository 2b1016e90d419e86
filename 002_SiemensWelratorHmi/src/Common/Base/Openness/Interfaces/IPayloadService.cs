namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Gives an Openness client the object (payload) that a browsable stands for, and deletes it; the
  /// client asks the browsable for its services through it.
  /// </summary>
  public interface IPayloadService : System.IServiceProvider
  {
    /// <summary>The object the browsable stands for.</summary>
    object Payload { get; }

    /// <summary>Deletes the payload; true if it was deleted.</summary>
    bool DeletePayload();
  }
}
