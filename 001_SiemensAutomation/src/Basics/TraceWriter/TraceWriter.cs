/*
 * Implements ITraceWriter by passing every call unchanged to one logger obtained from
 * TraceLoggerManager under the name given to the constructor. Each level, Fatal, Error, Warning,
 * Info and Debug, has an IsXAllowed check and six overloads: plain message, message with
 * exception, format with an argument array, and format with one, two or three arguments. No level
 * filtering, formatting or exception handling happens here; all of that is left to the logger.
 * Members are explicit interface implementations, so they are callable only through an
 * ITraceWriter reference.
 */
namespace Siemens.Automation.Basics.TraceWriter
{
	using Siemens.Automation.ComponentContracts;
	using Siemens.Automation.Tracing.Log4NetApi.Log4Net;
	using System;

    [InternalUse]
    public class TraceWriter : ITraceWriter
	{
		/// <summary>
		/// Assigned once in the constructor and never replaced; every member reads it.
		/// </summary>
		private ITraceLogger mLogger;

		/// <summary>
		/// The name decides which logger the manager returns; each writer creates its own manager
		/// instance.
		/// </summary>
		public TraceWriter(string assemblyNameAsLoggerName)
		{
			ITraceLoggerManager loggerManager = new TraceLoggerManager();
			mLogger = loggerManager.CreateLogger(assemblyNameAsLoggerName);
		}

		#region ITrace Member

		#region Fatal

		bool ITraceWriter.IsFatalAllowed
		{
			// Callers can test this before building a costly message, since the Fatal overloads
			// themselves do not check it.
			get { return mLogger.IsFatalAllowed; }
		}

		void ITraceWriter.Fatal(string message)
		{
			mLogger.Fatal(message);
		}

		void ITraceWriter.Fatal(string message, Exception exception)
		{
			mLogger.Fatal(message, exception);
		}

		/// <summary>
		/// Forwards the argument array itself, so the logger receives the same array instance the
		/// caller passed.
		/// </summary>
		void ITraceWriter.Fatal(string format, params object[] args)
		{
			mLogger.Fatal(format, args);
		}

		void ITraceWriter.Fatal(string format, object arg0)
		{
			mLogger.Fatal(format, arg0);
		}

		void ITraceWriter.Fatal(string format, object arg0, object arg1)
		{
			mLogger.Fatal(format, arg0, arg1);
		}

		void ITraceWriter.Fatal(string format, object arg0, object arg1, object arg2)
		{
			mLogger.Fatal(format, arg0, arg1, arg2);
		}
		#endregion

		#region Error

		bool ITraceWriter.IsErrorAllowed
		{
			get { return mLogger.IsErrorAllowed; }
		}

		void ITraceWriter.Error(string message)
		{
			mLogger.Error(message);
		}

		void ITraceWriter.Error(string message, Exception exception)
		{
			// The exception reaches the logger as a separate argument rather than being formatted
			// into the message.
			mLogger.Error(message, exception);
		}

		void ITraceWriter.Error(string format, params object[] args)
		{
			mLogger.Error(format, args);
		}

		void ITraceWriter.Error(string format, object arg0)
		{
			mLogger.Error(format, arg0);
		}

		void ITraceWriter.Error(string format, object arg0, object arg1)
		{
			mLogger.Error(format, arg0, arg1);
		}

		void ITraceWriter.Error(string format, object arg0, object arg1, object arg2)
		{
			mLogger.Error(format, arg0, arg1, arg2);
		}
		#endregion

		#region Warning

		bool ITraceWriter.IsWarningAllowed
		{
			get { return mLogger.IsWarningAllowed; }
		}

		void ITraceWriter.Warning(string message)
		{
			mLogger.Warning(message);
		}

		void ITraceWriter.Warning(string message, Exception exception)
		{
			mLogger.Warning(message, exception);
		}

		void ITraceWriter.Warning(string format, params object[] args)
		{
			mLogger.Warning(format, args);
		}

		void ITraceWriter.Warning(string format, object arg0)
		{
			mLogger.Warning(format, arg0);
		}

		void ITraceWriter.Warning(string format, object arg0, object arg1)
		{
			mLogger.Warning(format, arg0, arg1);
		}

		void ITraceWriter.Warning(string format, object arg0, object arg1, object arg2)
		{
			mLogger.Warning(format, arg0, arg1, arg2);
		}
		#endregion

		#region Info

		bool ITraceWriter.IsInfoAllowed
		{
			// Reports the logger's current Info setting on every read; nothing is cached here.
			get { return mLogger.IsInfoAllowed; }
		}

		void ITraceWriter.Info(string message)
		{
			mLogger.Info(message);
		}

		void ITraceWriter.Info(string message, Exception exception)
		{
			mLogger.Info(message, exception);
		}

		void ITraceWriter.Info(string format, params object[] args)
		{
			mLogger.Info(format, args);
		}

		void ITraceWriter.Info(string format, object arg0)
		{
			mLogger.Info(format, arg0);
		}

		void ITraceWriter.Info(string format, object arg0, object arg1)
		{
			mLogger.Info(format, arg0, arg1);
		}
		void ITraceWriter.Info(string format, object arg0, object arg1, object arg2)
		{
			mLogger.Info(format, arg0, arg1, arg2);
		}
		#endregion

		#region Debug

		/// <summary>
		/// Same pattern as the other levels: guarding Debug calls with this skips formatting work
		/// when the logger reports Debug as not allowed.
		/// </summary>
		bool ITraceWriter.IsDebugAllowed
		{
			get { return mLogger.IsDebugAllowed; }
		}

		void ITraceWriter.Debug(string message)
		{
			mLogger.Debug(message);
		}

		void ITraceWriter.Debug(string message, Exception exception)
		{
			mLogger.Debug(message, exception);
		}

		void ITraceWriter.Debug(string format, params object[] args)
		{
			mLogger.Debug(format, args);
		}

		void ITraceWriter.Debug(string format, object arg0)
		{
			mLogger.Debug(format, arg0);
		}

		void ITraceWriter.Debug(string format, object arg0, object arg1)
		{
			mLogger.Debug(format, arg0, arg1);
		}

		/// <summary>
		/// Three arguments is the most a fixed overload takes; more go through the params overload
		/// above.
		/// </summary>
		void ITraceWriter.Debug(string format, object arg0, object arg1, object arg2)
		{
			mLogger.Debug(format, arg0, arg1, arg2);
		}
		#endregion

		#endregion
	}
}
