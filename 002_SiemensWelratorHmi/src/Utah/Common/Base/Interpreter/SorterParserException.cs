namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Defines the <see cref="SorterParserException"/>.
  /// </summary>
  public class SorterParserException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SorterParserException"/> class.
    /// </summary>
    /// <param name="message">The message<see cref="string"/>.</param>
    public SorterParserException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SorterParserException"/> class.
    /// </summary>
    public SorterParserException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SorterParserException"/> class.
    /// </summary>
    /// <param name="message">The message<see cref="string"/>.</param>
    /// <param name="innerException">The innerException<see cref="Exception"/>.</param>
    public SorterParserException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SorterParserException"/> class.
    /// </summary>
    /// <param name="info">The info<see cref="SerializationInfo"/>.</param>
    /// <param name="context">The context<see cref="StreamingContext"/>.</param>
    protected SorterParserException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
