using System;
using System.Reflection;
using Siemens.Automation.Basics;
using ITrace = Siemens.Automation.CommonTrace.ITrace;
using Siemens.Automation.CommonTrace.Global;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
	/// <summary>
	/// This class provides the logging related functions of Framework
	/// 
	/// For internal use only.
	/// </summary>
	public static class ErrorLogFile
	{
		/// <summary>
		/// One shared tracer for every caller; whether each level is written is decided by the
		/// tracer's own settings, checked in IsLevelAllowed.
		/// </summary>
		private static ITrace s_Trace = TraceManager.Instance.CreateTracer("Siemens.Simatic.Hmi");
		
		/// <summary>
		/// Fill the LogService with a message and an exception. Gets called from Add...Messages
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>
		
		public static void AddMessage(object caller, MessageLevels level, 
			Siemens.Automation.Basics.MultiLanguageString messageText, 
			System.Exception messageException, string methodName )
		{
			// Each public overload checks the caller itself, because the private helpers call
			// caller.ToString() without a null check.
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
			}

			// Forwards as it stands; unlike AddMessage6, an exception here keeps the mapped level
			// rather than being forced to Error.
			AddMessage5(caller, level, messageText, messageException, methodName);
		}

		
		/// <summary>
		/// Fill the LogService with a message and an exception. Used for the TraceControl.
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>
		
		private static void AddMessage5( object caller, MessageLevels level, 
			Siemens.Automation.Basics.MultiLanguageString messageText, 
			System.Exception messageException, string methodName )
		{
			// The exception and the text are logged as two separate entries. Either may be null,
			// and if both are null nothing is written.
			TraceLevel traceLevel = CastTraceLevel( level );
			
			if( messageException!=null )
			{
				// The caller's ToString() fills both the assembly name and the class name fields,
				// so the trace source shows the caller's text twice.
				MessageObject message = new MessageObject( messageException, traceLevel, caller.ToString( ), caller.ToString( ), methodName );
				WriteMessage( message );
			}

			if( messageText!=null )
			{
				MessageObject message = new MessageObject( messageText.ToString(), traceLevel, caller.ToString( ), caller.ToString( ), methodName );
				WriteMessage( message );
			}
		}

		
		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageTextResourceID">resource id of the messagetext</param>
		/// <param name="methodName">name of the method</param>
		/// <param name="parameterList">format parameters</param>
		
		public static void AddMessage(object caller, MessageLevels level, string messageTextResourceID, string methodName, params object[] parameterList)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
			}
			
			// The text is resolved against the caller's runtime type, so the resource ID must
			// exist in that type's assembly.
			MultiLanguageString message = new MultiLanguageString(messageTextResourceID, caller.GetType(), parameterList);
			AddMessage5(caller, level, message, null, methodName);
		}
		/// <summary>
		/// Fill the LogService with a message. Gets called from Add...Messages
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="methodName">name of the method</param>
		public static void AddMessage(object caller, MessageLevels level, Siemens.Automation.Basics.MultiLanguageString messageText, string methodName)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
			}
			AddMessage5(caller, level, messageText, null, methodName);
		}

		
		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="methodName">name of the method</param>

		public static void AddMessage(object caller, MessageLevels level, string messageText, string methodName)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
			}
			
			// Passing null for the parameter list means no string.Format is applied, so braces in
			// messageText are kept as they are.
			AddMessage6(caller, level, messageText, null, methodName, null);
		}


		/// <summary>
		/// Fill the LogService with a message and an exception. Gets called from Add...Messages
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>
		/// <param name="parameterList">format parameters</param>
		public static void AddMessage(object caller, MessageLevels level, string messageText, System.Exception messageException, string methodName, params object[] parameterList)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessage: The parameter 'caller' is not set.");
			}

			AddMessage6(caller, level, messageText, messageException, methodName, parameterList);
		}
		
		
		/// <summary>
		/// Fill the LogService with a message and an exception. Used for the TraceControl.
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext without any format placeholders</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>

		private static void AddMessage6(object caller, MessageLevels level, string messageText, System.Exception messageException, string methodName, params object[] parameterList)
		{
			// Null is normalised to empty so the Length and IsNullOrEmpty checks below cannot
			// throw.
			if (messageText == null)
			        messageText = string.Empty;

			TraceLevel traceLevel = CastTraceLevel( level );
			
			if( parameterList!=null && parameterList.Length>0 )
			{
				 // Formatting runs only when parameters are given; a text with placeholders but no
				 // arguments stays unformatted. A FormatException from a mismatched list goes to
				 // the caller.
				 messageText = string.Format(messageText, parameterList);
			}

                        // at first log exception, if there is one
			if( messageException!=null )
			{
			    // if more then an exception will be logged: combine strings 
			    if (!messageText.Length.Equals(0))
			    {
				// A non-empty text is wrapped around the exception as its message, so the
				// exception entry carries the context, for example "Save failed" around an
				// IOException, followed by the original exception's type, text and stack trace.
				messageException = new SystemDiagnosisException(messageText + " " + messageException.ToString(), messageException);
			    }
			    // An exception is always logged at Error, whatever level was requested.
			    MessageObject message = new MessageObject( messageException, Automation.CommonTrace.Global.TraceLevel.Error, caller.ToString( ), caller.ToString( ), methodName );
			    WriteMessage( message );
			}

   			// now log message, if there is one
			if( !string.IsNullOrEmpty(messageText))
			{
				MessageObject message = new MessageObject( messageText, traceLevel , caller.ToString( ), caller.ToString( ), methodName );
				WriteMessage( message );
			}
		}


		/// <summary>
		/// Fill the LogService with a message. Gets called from Add...Messages
		/// </summary>
		/// <param name="callingAssembly">The assembly that calls </param>
		/// <param name="level">message level</param>
		/// <param name="messageText">messagetext</param>
		/// <param name="methodName">name of the method</param>
		/// <param name="messageException">Message exception</param>
		public static void AddMessage(Assembly callingAssembly, MessageLevels level, Siemens.Automation.Basics.MultiLanguageString messageText, System.Exception messageException, string methodName)
		{
			if(null == callingAssembly)
			{
				throw new ArgumentNullException("callingAssembly","Parameter Assembly callingAssembly is null");
			}

			TraceLevel traceLevel = CastTraceLevel( level );
			// Starts as empty, never null, so the check below is always true and a text entry is
			// written even when messageText is null.
			string text = string.Empty;

			if( messageText!=null )
				text = messageText.ToString();
			
			if( messageException!=null )
			{
				MessageObject message = new MessageObject(
					messageException,
					traceLevel,
					callingAssembly.FullName,
					callingAssembly.FullName,
					methodName);
				WriteMessage( message );
			}

			// WriteMessage skips empty strings, so an entry with no text still produces no output.
			if( text!=null )
			{
				MessageObject message = new MessageObject( 
					text,
					traceLevel,
					callingAssembly.FullName,
					callingAssembly.FullName,
					methodName);

				WriteMessage( message );
			}
		}
		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="messageException">exception text</param>
		/// <returns></returns>
		public static long AddMessageToLogFile(object caller, System.Exception messageException)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessageToLogFile: The parameter 'caller' is not set.");
			}
#pragma warning disable 0618, 612
                        // The fixed method name text points callers to the overload that takes a
                        // method name.
                        ErrorLogFile.AddMessage(caller, MessageLevels.Error,
                            (string)null, messageException, "Not available, please use the overload AddMessageToLogFile(object caller, Exception messageException, string methodName)");
#pragma warning restore 0618, 612
			// Always returns 0; the value carries no information.
			return 0;
		}
			
		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="caller">caller</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>
		
		public static void AddMessageToLogFile(object caller, System.Exception messageException, string methodName)
		{
			if(caller == null)
			{
				throw new SystemDiagnosisException("ErrorService.AddMessageToLogFile: The parameter 'caller' is not set.");
			}
			ErrorLogFile.AddMessage(caller, MessageLevels.Error, 
                        (string)null, messageException, methodName);
		}

		
		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="callingAssembly">caller</param>
		/// <param name="messageException">exception text</param>
		/// <param name="methodName">name of the method</param>
        
		public static void AddMessageToLogFile(Assembly callingAssembly, System.Exception messageException, string methodName)
		{
			if(callingAssembly == null)
				throw new SystemDiagnosisException("ErrorService.AddMessageToLogFile: The parameter 'callingAssembly' is not set.");

			// Unlike the caller overloads, a null exception is passed straight through;
			// WriteMessage then writes nothing for it, because MessageString is empty.
			MessageObject message = new MessageObject( messageException, Automation.CommonTrace.Global.TraceLevel.Error, callingAssembly.FullName, callingAssembly.FullName, methodName );
			WriteMessage( message );
		}

		
		/// <summary>
		/// Check, if log service logs a given message level
		/// </summary>
		/// <param name="traceLevel">Level to be checked</param>
		/// <returns>true, if level is logged</returns>
		
		public static bool IsTraceAllowed(MessageLevels traceLevel)
		{
			return IsLevelAllowed( CastTraceLevel( traceLevel ) );
		}

		
		/// <summary>
		/// Checks, if the trace logs the given level
		/// </summary>
		/// <param name="level">TraceLevel</param>
		
		private static bool IsLevelAllowed(TraceLevel level)
		{
				// Levels not listed in the switch, such as Verbose, are reported as not allowed.
				bool isAllowed = false;

				switch( level )
				{
					case TraceLevel.Info:
						isAllowed = s_Trace.IsInfoAllowed;
						break;
					case TraceLevel.Warning:
						isAllowed = s_Trace.IsWarningAllowed;
						break;

					case TraceLevel.Error:
						isAllowed = s_Trace.IsErrorAllowed;
						break;
					case TraceLevel.Debug:
						isAllowed = s_Trace.IsDebugAllowed;
						break;
				}

				return isAllowed;
		}

		
		/// <summary>
		/// Converts a message level to a trace level
		/// </summary>
		/// <param name="level">MessageLevel to be converted</param>
		/// <returns>converted TraceLevel</returns>
		
		private static TraceLevel CastTraceLevel(MessageLevels level)
		{
				// Unknown MessageLevels values map to Verbose, which IsLevelAllowed rejects, so
				// those messages are dropped without notice.
				TraceLevel traceLevel = TraceLevel.Verbose;
				switch( level )
				{
					case MessageLevels.Error:
						traceLevel = TraceLevel.Error;
						break;
					case MessageLevels.Warning:
						traceLevel = TraceLevel.Warning;
						break;
					case MessageLevels.Info:
						traceLevel = TraceLevel.Info;
						break;
                    case MessageLevels.Debug:
                        traceLevel = TraceLevel.Debug;
				break;

			}
			return traceLevel;
		}


		/// <summary>
		/// Writes a message to the log service
		/// </summary>
		/// <param name="message">message object to be logged</param>

		private static void WriteMessage(MessageObject message)
		{
			TraceLevel level = message.MessageLevel;
				
			// The check uses the message's own level; an exception logged at Warning is suppressed
			// when Warning is off, even though it would be written with Error.
			if( IsLevelAllowed( level ) )
			{
				if (message.MessageException != null)
				{
					// Exceptions are always written through Error, whatever level the message has.
					s_Trace.Error(message.ClassName + "." + message.MethodName, "Exception: " + message.MessageException.GetType() +
						". Description: " + message.MessageException.Message + ", Source: " + message.MessageException.Source +
						", HelpLink: " + message.MessageException.HelpLink + ", StackTrace: " + message.MessageException.StackTrace);
				}

				if(!String.IsNullOrEmpty(message.MessageString))
				{
					switch( level )
					{
						case TraceLevel.Info:
							s_Trace.Info( message.ClassName + "." + message.MethodName, message.MessageString);
							break;
						case TraceLevel.Warning:
							s_Trace.Warning( message.ClassName + "." + message.MethodName, message.MessageString);

							break;

						case TraceLevel.Error:
							s_Trace.Error( message.ClassName + "." + message.MethodName, message.MessageString);
							break;

						case TraceLevel.Debug:
							s_Trace.Debug( message.ClassName + "." + message.MethodName, message.MessageString);
							break;

					}
				}
			}
		}
	}
}
