using System;
using System.Text;
using System.IO;
using Siemens.Automation.Basics.Collections;

namespace Siemens.Automation.Basics.IO
{
	/// <summary>
	/// This class is a simple wrapper for a StringBuilder.
	/// This class is not threadsafe.
	/// </summary>
	[Siemens.Automation.ComponentContracts.PublicUse]
	public sealed class PEStringBuilderWriter : TextWriter
	{
		/// <summary>
		/// Initializes a new instance of the PEStringBuilderWriter class by using the specified underlying
		/// StringBuilder object and the UTF8Encoding class.
		/// </summary>
		///
		/// <param name="buffer">The underlying PEStringBuilder that can be accessed by property.</param>
		public PEStringBuilderWriter( PEStringBuilder buffer)
		{
			// A null buffer is rejected here, so no Write method has to check for it.
			if( null == buffer)
			{
				throw new ArgumentNullException("buffer");
			}
			m_Buffer = buffer;
		}


		/// <summary>When overridden in a derived class, returns the character encoding in which the output is written.
		/// </summary>
		///
		/// <returns>The character encoding in which the output is written.</returns>
		public override Encoding Encoding
		{
			// This value only reports an encoding to callers. Text is stored as .NET strings, so
			// no bytes are ever encoded.
			get {return Encoding.UTF8;}
		}

		/// <summary>
		/// Write a single character to the underlying StringBuilder.
		/// </summary>
		///
		/// <param name="value">The character to write to the StringBuilder.</param>
		public override void Write( char value)
		{
			// A single char is appended as a one-character string.
			m_Buffer.Append( value.ToString() );
		}

		/// <summary>
		/// Write a character array to the underlying StringBuilder.
		/// </summary>
		///
		/// <param name="buffer">The character to write to the StringBuilder.</param>
		public override void Write( char[] buffer)
		{
			// The whole array is appended, and the string constructor decides what a null array
			// produces.
			m_Buffer.Append( new string( buffer));
		}


		/// <summary>
		/// Write a subarray of character to the underlying StringBuilder.
		/// </summary>
		///
		/// <param name="buffer">The subarray of characters to write to the StringBuilder.</param>
		/// <param name="index">The index position in the subarray to start reading from.</param>
		/// <param name="count">The number of characters to write.</param>
		public override void Write( char[] buffer, int index, int count)
		{
			// The string constructor checks the range, so an index or count outside the array
			// throws there.
			m_Buffer.Append( new string( buffer, index, count));
		}


		/// <summary>
		/// Write a string value to the underlying StringBuilder.
		/// </summary>
		///
		/// <param name="value">The string to write to the TextWriter. If value is null, nothing is written.</param>
		public override void Write( string value)
		{
			// A null value is passed straight to the buffer's Append.
			m_Buffer.Append( value);
		}


		/// <summary>
		/// Write the NewLine character to the underlying StringBuilder.
		/// </summary>
		public override void WriteLine()
		{
			// NewLine is the TextWriter property, so callers can change the line terminator
			// written here.
			m_Buffer.Append( NewLine);
		}


		/// <summary>
		/// Write a character to the underlying StringBuilder and terminate that line.
		/// </summary>
		///
		/// <param name="value">The character to write to the TextWriter.</param>
		public override void WriteLine( char value)
		{
			m_Buffer.Append( value.ToString());
			// The character comes first and the terminator second. The same order holds in every
			// WriteLine overload.
			m_Buffer.Append( NewLine);
		}


		/// <summary>
		/// Writes a character array to the underlying StringBuilder followed by a line terminator.
		/// </summary>
		///
		/// <param name="buffer">The character array from which data is written.</param>
		public override void WriteLine( char[] buffer)
		{
			m_Buffer.Append( new string( buffer));
			m_Buffer.Append( NewLine);
		}


		/// <summary>
		/// Write a sub array of characters to the underlying StringBuilder followed by a line terminator.
		/// </summary>
		///
		/// <param name="buffer">The subarray of characters to write to the text stream.
		///</param>
		/// <param name="index">The index position in the <paramref name="buffer"/> to start reading from.</param>
		/// <param name="count">The number of characters to write.</param>
		public override void WriteLine( char[] buffer, int index, int count)
		{
			// The range check is the same as in Write(char[], int, int), and nothing is appended
			// if it throws.
			m_Buffer.Append( new string( buffer, index, count));
			m_Buffer.Append( NewLine);
		}


		/// <summary>
		/// Write a string value to the underlying StringBuilder followed by a line terminator.
		/// </summary>
		///
		/// <param name="value">The string to write.</param>
		public override void WriteLine( string value)
		{
			m_Buffer.Append( value);
			m_Buffer.Append( NewLine);
		}

		/// <summary>
		/// This buffer is supplied by the caller and is never replaced after construction.
		/// </summary>
		private PEStringBuilder m_Buffer;
	}
}
