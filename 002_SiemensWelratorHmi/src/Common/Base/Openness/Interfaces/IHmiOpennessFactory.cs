namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Hands out the Openness helpers of a kind of payload.
  /// </summary>
  public interface IHmiOpennessFactory
  {
    /// <summary>The browser of the payloads.</summary>
    IHmiOpennessObjectBrowser GetObjectBrowser();

    /// <summary>The creator of the payloads.</summary>
    IHmiOpennessObjectCreator GetObjectCreator();

    /// <summary>The deleter of the payloads.</summary>
    IHmiOpennessObjectDeleter GetObjectDeleter();

    /// <summary>The property accessor of the payloads.</summary>
    IHmiOpennessPropertyAccessor GetPropertyAccessor();

    /// <summary>The validator of the payloads.</summary>
    IHmiOpennessObjectValidator GetObjectValidator();
  }
}
