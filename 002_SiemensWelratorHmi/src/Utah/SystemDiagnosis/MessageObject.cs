/*
 * Holds one log entry for ErrorLogFile: a text or an exception, plus a trace level and origin
 * names. WriteMessage checks MessageLevel against the tracer, traces the exception when
 * MessageException is set and the text when MessageString is non-empty, and labels both with
 * ClassName and MethodName.
 */
using System;
using Siemens.Automation.CommonTrace.Global;

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
    /// <summary>
    /// MessageObject object 
    /// </summary>
    public class MessageObject
    {
        public MessageObject(string message, 
			TraceLevel level,
			string assemblyName,
			string className,
			string methodName )
        {
            messageString = message;
            messageException = null;
            messageLevel = level;
            this.assemblyName = assemblyName;
            this.className = className;
            this.methodName = methodName;

        }

        /// <summary>
        /// Sets MessageString to an empty string, not null, so WriteMessage's non-empty check skips
        /// the text and only the exception is traced.
        /// </summary>
        public MessageObject(Exception message, 
			TraceLevel level,
			string assemblyName,
			string className,
			string methodName)
        {
            messageString = "";
            messageException = message;
            messageLevel = level;
            this.assemblyName = assemblyName;
            this.className = className;
            this.methodName = methodName;
        }

        /// <summary>
        /// Leaves every field at its default: a null text and exception and the default TraceLevel
        /// value.
        /// </summary>
        public MessageObject()
        {
        }

        public Siemens.Automation.CommonTrace.Global.TraceLevel MessageLevel
        {
            get
            {
                return messageLevel;
            }
            set
            {
                messageLevel = value;
            }
        }

        public string MessageString
        {
            get
            {
                return messageString;
            }
            set
            {
                messageString = value;
            }
        }

        public Exception MessageException 
        {
            get 
            {
                return messageException;
            }
            set 
            {
                messageException = value;
            }
        }

        /// <summary>
        /// AssemblyName has no setter, so only the two filled constructors give it a value;
        /// ErrorLogFile passes the same string here as for ClassName.
        /// </summary>
        public String AssemblyName
        {
            get
            {
                return assemblyName;
            }
        }

        public String MethodName 
        {
            get 
            {
                return methodName;
            }
            set
            {
                methodName = value;
            }
        }

        public String ClassName 
        {
            get 
            {
                return className;
            }
            set
            {
                className = value;
            }
        }

        private TraceLevel messageLevel;

        private string messageString;

        private System.Exception messageException;

        private string assemblyName;

        private string className;

        private string methodName;
    }
}
