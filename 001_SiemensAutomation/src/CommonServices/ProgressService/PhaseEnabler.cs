namespace Siemens.Automation.CommonServices.ProgressService {
using System;

/// <summary>
/// Represents a cascaded progress phase.
/// </summary>
internal class PhaseEnabler : IDisposable
{
  #region Fields

  /// <summary>
  /// Method to dispose the phase.
  /// </summary>
  private readonly Action m_DisposePhase;
  #endregion

  /// <summary>
  /// Creates a new instance of <see cref="PhaseEnabler"/>.
  /// </summary>
  /// <param name="disposePhase">The method to dispose the phase.</param>
  internal PhaseEnabler(Action disposePhase)
  {
    // The callback is stored as given; disposing this object simply runs it, once per Dispose
    // call.
    m_DisposePhase = disposePhase;
  }

  void IDisposable.Dispose()
  {
    // Disposing twice runs the callback twice and sends the phase end message twice.
    m_DisposePhase();
  }
}
}
