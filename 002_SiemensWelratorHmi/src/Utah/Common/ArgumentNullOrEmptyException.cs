using System;

namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// Thrown when an argument is null or empty.
    /// </summary>
    [Serializable]
    public class ArgumentNullOrEmptyException : ArgumentException
    {
        /// <summary>
        /// ctor of ArgumentNullOrEmptyException
        /// </summary>
        /// <param name="message">exception message</param>
        public ArgumentNullOrEmptyException(string message)
            : base(message)
        {
        }
    }
}
