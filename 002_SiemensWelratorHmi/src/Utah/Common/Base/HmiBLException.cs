using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// common exception for HMI BL
    /// </summary>
    [Serializable]
    public class HmiBLException : Exception
    {
        /// <summary>
        /// ctor of HmiBLException
        /// </summary>
        public HmiBLException() : base()
        {
        }

        /// <summary>
        /// ctor of HmiBLException
        /// </summary>
        /// <param name="message">exception message</param>
        public HmiBLException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// ctor of HmiBLException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">inner exception</param>
        public HmiBLException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
