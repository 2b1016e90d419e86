namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Defines the <see cref="FilterInterpreterException"/>.
  /// </summary>
  public class FilterInterpreterException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FilterInterpreterException"/> class.
    /// </summary>
    /// <param name="message">The message<see cref="string"/>.</param>
    public FilterInterpreterException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FilterInterpreterException"/> class.
    /// </summary>
    /// <param name="message">The message<see cref="string"/>.</param>
    /// <param name="innerException">The innerException<see cref="Exception"/>.</param>
    public FilterInterpreterException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FilterInterpreterException"/> class.
    /// </summary>
    public FilterInterpreterException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FilterInterpreterException"/> class.
    /// </summary>
    /// <param name="info">The info<see cref="SerializationInfo"/>.</param>
    /// <param name="context">The context<see cref="StreamingContext"/>.</param>
    protected FilterInterpreterException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
