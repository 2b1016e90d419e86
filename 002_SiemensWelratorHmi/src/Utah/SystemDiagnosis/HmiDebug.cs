using System;
using System.Diagnostics;
using System.Configuration;
using System.Threading;
using System.Globalization;
using System.Text;

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
	/// <summary>
	/// This class does the same as the c# conditional <b>DEBUG</b> code switch.
	/// The <b>TraceTree</b> AppSetting activates the TraceTree formatting of the messages.
	/// </summary>
	public static class HmiDebug
	{
		/// <summary>
		/// Initialize flag to determine if HmiDebug TraceTree support should be activated.
		/// </summary>
		/// <remarks>
		/// This field is readonly.
		/// </remarks>
		private static readonly bool s_TraceTreeActivated = IsTraceTreeActivated();

		#region Fields and Properties

		/// <summary>
		/// See System.Diagnostics.Debug.AutoFlush
		/// </summary>
		public static bool AutoFlush
		{
			get
			{
				return System.Diagnostics.Debug.AutoFlush;
			}
			set
			{
				System.Diagnostics.Debug.AutoFlush = value;
			}
		}


		/// <summary>
		/// See System.Diagnostics.Debug.IndentLevel
		/// </summary>
		public static int IndentLevel
		{
			get
			{
				return System.Diagnostics.Debug.IndentLevel;
			}
			set
			{
				System.Diagnostics.Debug.IndentLevel = value;
			}
		}


		/// <summary>
		/// See System.Diagnostics.Debug.IndentSize
		/// </summary>
		public static int IndentSize
		{
			get
			{
				return System.Diagnostics.Debug.IndentSize;
			}
			set
			{
				System.Diagnostics.Debug.IndentSize = value;
			}
		}


		/// <summary>
		/// See System.Diagnostics.Debug.Listeners
		/// </summary>
		public static TraceListenerCollection Listeners
		{
			get
			{
				return System.Diagnostics.Debug.Listeners;
			}
		}
		#endregion

        #region Helper functions

		/// <summary>
		/// Checks for a condition. Does nothing.
		/// </summary>
		/// <param name="condition">The condition to check for</param>
		[Conditional("DEBUG")]
		public static void Assert(bool condition)
		{
		}
		
		
		/// <summary>
		/// Checks for a condition. Does nothing.
		/// </summary>
		/// <param name="condition">The condition to check for</param>
		/// <param name="message">The descriptive error message</param>
		[Conditional("DEBUG")]
		public static void Assert(bool condition, string message)
		{
		}

		
		/// <summary>
		/// Checks for a condition. Does nothing.
		/// </summary>
		/// <param name="condition">The condition to check for</param>
		/// <param name="message">The descriptive error message</param>
		/// <param name="detailMessage">The detailed error message</param>
		[Conditional("DEBUG")]
		public static void Assert(bool condition, string message, string detailMessage)
		{
		}

		
		/// <summary>
		/// Reports a failure. Does nothing.
		/// </summary>
		/// <param name="message">The message to emit</param>
		[Conditional("DEBUG")]
		public static void Fail(string message)
		{
		}
												 

		/// <summary>
		/// Reports a failure. Does nothing.
		/// </summary>
		/// <param name="message">The message to emit</param>
		/// <param name="detailMessage">The detailed message to emit</param>
		[Conditional("DEBUG")]
		public static void Fail(string message, string detailMessage)
		{
		}
												 

		/// <summary>
		/// Writes a message to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="message">The message to write</param>
		[Conditional("DEBUG")]
		public static void Write(string message)
		{
			// Category starts empty, so FormatMessageForTraceTree gets a single empty segment and
			// uses the default green color.
			string category = string.Empty;
			// The formatter is itself Conditional("DEBUG"), so without DEBUG the message is passed
			// on unchanged.
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.Write(message);
		}

		
		/// <summary>
		/// Writes a category name and message to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="message">The message to write</param>
		/// <param name="category">A category name used to organize the output </param>
		[Conditional("DEBUG")]
		public static void Write(string message, string category)
		{
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.Write(message, category);
		}

		
		/// <summary>
		/// After evaluating a specified condition, writes a message to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="condition">If true, the message is written to the listeners. If false, nothing happens</param>
		/// <param name="message">A message to write</param>
		[Conditional("DEBUG")]
		public static void WriteIf(bool condition, string message)
		{
			if (!condition)
			{
				return;
			}
			string category = string.Empty;
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.Write(message);
		}


		/// <summary>
		/// Writes a message, followed by a line terminator, to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="message">The message to write</param>
		[Conditional("DEBUG")]
		public static void WriteLine(string message)
		{
			string category = string.Empty;
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.WriteLine(message);
		}

		
		/// <summary>
		/// Writes a category name and message, followed by a line terminator,  to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="message">The message to write</param>
		/// <param name="category">A category name used to organize the output</param>
		[Conditional("DEBUG")]
		public static void WriteLine(string message, string category)
		{
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			// Message and category are passed on after formatting, so the category appears both in
			// the prefix and as the Debug category.
			System.Diagnostics.Debug.WriteLine(message, category);
		}
		
		
		/// <summary>
		/// Writes a category name and value, followed by a line terminator,  to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="value">An object whose value should be written</param>
		/// <param name="category">A category name used to organize the output</param>
		[Conditional("DEBUG")]
		public static void WriteLine(object value, string category)
		{
			if (value != null)
			{
				// A null value writes nothing at all, not even the category.
				string message = value.ToString();
				HmiDebug.FormatMessageForTraceTree(ref message, ref category);
				System.Diagnostics.Debug.WriteLine(message, category);
			}
		}

		/// <summary>
		/// After evaluating a specified condition, writes a message, followed by a line terminator, to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="condition">If true, the message is written to the listeners. If false, nothing happens</param>
		/// <param name="message">The message to write</param>
		[Conditional("DEBUG")]
		public static void WriteLineIf(bool condition, string message)
		{
			if (!condition)
			{
				return;
			}
			string category = string.Empty;
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.WriteLine(message);
		}

		
		/// <summary>
		/// After evaluating a specified condition, writes a category name and message, followed by a line terminator, to the listeners in the System.Diagnostics.Debug.Listeners collection.
		/// </summary>
		/// <param name="condition">If true, the message is written to the listeners. If false, nothing happens</param>
		/// <param name="message">The message to write</param>
		/// <param name="category">A category name used to organize the output</param>
		[Conditional("DEBUG")]
		public static void WriteLineIf(bool condition, string message, string category)
		{
			if (!condition)
			{
				return;
			}
			HmiDebug.FormatMessageForTraceTree(ref message, ref category);
			System.Diagnostics.Debug.WriteLine(message, category);
		}
		#endregion
	
		/// <summary>
		/// Get the boolean TraceTree setting from the configuration file.
		/// </summary>
		/// <returns>
		/// True if the value is found and can be converted to true, false otherwise.
		/// </returns>
		private static bool IsTraceTreeActivated()
		{
			bool result = false;
			// Read once, in the static initializer; changing the setting takes effect only after a
			// restart.
			var boolAsString = ConfigurationManager.AppSettings.Get("TraceTree");
			bool boolParsed;

			// A missing, empty or unparsable value, such as "yes", leaves TraceTree off.
			if ((string.IsNullOrEmpty(boolAsString) == false) &&
				 bool.TryParse(boolAsString, out boolParsed))
			{
				result = boolParsed;
			}
			return result;
		}


		/// <summary>
		/// Reformat the message string so that it can be displayed using TraceTree.
		/// </summary>
		/// <param name="originalMessage">
		/// The original message to format
		/// </param>
		/// <param name="category">
		/// The category corresponding to the message
		/// </param>
		[Conditional("DEBUG")]
        // ReSharper disable ParameterHidesMember
        private static void FormatMessageForTraceTree(ref string originalMessage, ref string category)
		{
			if (s_TraceTreeActivated)
			{
				StringBuilder builder = new StringBuilder("<xtr ");
				string color = "RGB(200,200,200)";
				StringBuilder prefixBuilder =
					new StringBuilder("thread[" + Thread.CurrentThread.ManagedThreadId + "]");
				prefixBuilder.Append("|");
                
				// handle color
				var separator = new char[] { '.' };
				// Split needs a non-null category; a null category throws NullReferenceException
				// here when TraceTree is active.
				string[] catsplit = category.Split(separator);

				// Split always returns at least one element, so this branch always runs and the
				// green default is used for any unknown last segment.
				if ((catsplit.Length >= 1) && (catsplit[catsplit.Length - 1] != null))
				{
					int categoryLevel = catsplit.Length - 1;

					if ((catsplit[categoryLevel] == "Error") ||
						(catsplit[categoryLevel] == "Warning"))
					{
						// Error and Warning use color names, for example "error"; the other cases
						// use RGB values.
						color =
							catsplit[categoryLevel].ToLower(CultureInfo.InvariantCulture);
					}
					else if (catsplit[categoryLevel] == "Info")
					{
						color = "RGB(198,219,255)";
					}
					else if (catsplit[categoryLevel] == "Commands")
					{
						color = "RGB(180,50,180)";
					}
					else
					{
						color = "RGB(154,254,154)";
					}
				}

				// handle prefix
				if (catsplit.Length > 0)
				{
					for (int i = 0; i < catsplit.Length - 1; i++)
					{
						prefixBuilder.Append(catsplit[i]);
						prefixBuilder.Append("|");
					}

					// Example: on thread 7 with category "App.Edit.Info" the prefix is
					// "thread[7]|App|Edit|Info".
					prefixBuilder.Append(catsplit[catsplit.Length - 1]);
				}
				else
				{
					prefixBuilder.Append("Unknown");
				}

				// create prefix tag
				builder.Append("c=\"");
				builder.Append(color);
				builder.Append("\" p=\"");
				builder.Append(prefixBuilder);
				builder.Append("\"/>");

				// add originalMessage
				builder.Append(originalMessage);
                // Replace line breaks by blanks so the complete log message 
                // is inserted into one row only. 
                string traceMessage = builder.ToString();
				// Only "\n" is replaced, so a "\r" from a Windows line break stays in the message.
				originalMessage = traceMessage.Replace("\n", " ");
			}
		}
        // ReSharper restore ParameterHidesMember
    }
}
