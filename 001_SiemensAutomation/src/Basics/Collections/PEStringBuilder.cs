using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Siemens.Automation.Basics.Collections
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Proposed String Builder X for benchmarking against current .NET string builder
	/// </summary>
	[PublicUse]
	public sealed class PEStringBuilder
	{
        #region PRIVATE STATE ------------------------------------------------------------------

        /// <summary>
        /// Pieces are kept in order, and their concatenation is the text. Empty pieces are never
        /// stored.
        /// </summary>
        private readonly List<string> m_Data;
        /// <summary>
        /// Always the sum of the lengths of the pieces in m_Data. Every change to m_Data must
        /// update it too.
        /// </summary>
        private int m_Length;

        /// <summary>
        /// Initializes a new instance of the <see cref="PEStringBuilder"/> class.
        /// </summary>
        /// <param name="componentListCapacity">The component list capacity.</param>
        public PEStringBuilder( int componentListCapacity )
        {
            // The capacity counts pieces, not characters.
            m_Data = new List<string>( componentListCapacity );
            m_Length = 0;
        }

        #endregion //-------------------------------------------------------------------- PRIVATE STATE

        #region PUBLIC INTERFACE ---------------------------------------------------------------
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public int Length { get { return m_Length; } }

        /// <summary>
        /// Prepend a string.
        /// </summary>
        /// <param name="value">The string value to prepend to the existing string.</param>
        public void Prepend( string value )
        {
            this.DoPrepend( value );
        }

        /// <summary>
        /// Prepend a string using the specified format.
        /// </summary>
        /// <param name="provider">Format provider.</param>
        /// <param name="format">Format.</param>
        /// <param name="args">Format arguments.</param>
        public void PrependFormat( IFormatProvider provider, string format, params object[] args )
        {
            // The text is formatted before it is stored. A format error throws before anything
            // changes.
            string value = string.Format( provider, format, args );
            this.DoPrepend( value );
        }

        /// <summary>
        /// Adds the supplied string.
        /// </summary>
        /// <param name="value">The string value to add to the existing string.</param>
        public void Append( string value )
        {
            this.DoAppend( value );
        }

        /// <summary>
        /// Adds a string based on the supplied format and arguments.
        /// </summary>
        /// <param name="provider">Format provider.</param>
        /// <param name="format">Format.</param>
        /// <param name="args">Format arguments.</param>
        public void AppendFormat( IFormatProvider provider, string format, params object[] args )
        {
            string value = string.Format( provider, format, args );
            this.DoAppend( value );
        }

        /// <summary>
        /// Adds the current new line string.
        /// </summary>
        public void AppendLine()
        {
            this.DoAppend( Environment.NewLine );
        }

        /// <summary>
        /// Adds a string and the current new line string.
        /// </summary>
        /// <param name="value">String to add.</param>
        public void AppendLine( string value )
        {
            // The newline is joined to value and kept as a single piece.
            this.DoAppend( value + Environment.NewLine );
        }

        /// <summary>
        /// Set a blank string. Clear all internal data.
        /// </summary>
        public void Clear()
        {
            this.DoClear();
        }

        /// <summary>
        /// Get a string representation.
        /// </summary>
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            // Builds the whole text again on every call. Nothing is cached.
            return this.ToStringBuilder().ToString();
        }

        /// <summary>
        /// Gets a string representation.
        /// </summary>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">Length.</param>
        /// <returns>A string representation.</returns>
        public string ToString( int startIndex, int length )
        {
            return this.ToStringBuilder( startIndex, length ).ToString();
        }

        /// <summary>
        /// Get the string builder instance containing the entire string.
        /// </summary>
        /// <returns>String builder instance containing the entire string.</returns>
        public StringBuilder ToStringBuilder()
        {
            // The capacity is the exact total length, so the builder never grows while it is
            // filled.
            StringBuilder sb = new StringBuilder( m_Length );
            foreach ( string s in m_Data )
            {
                sb.Append( s );
            }
            return sb;
        }

        /// <summary>
        /// Get a string builder instance containing the desired portion of the string.
        /// </summary>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">Length.</param>
        /// <returns>A string builder instance containing the desired portion of the string.</returns>
        public StringBuilder ToStringBuilder( int startIndex, int length )
        {
            this.CheckStartIndexAndLength( startIndex, length );
            StringBuilder sb = new StringBuilder( length );
            // A range of length 0 yields an empty builder.
            this.Process( startIndex, length, ( s ) => sb.Append( s ) );
            return sb;
        }

        /// <summary>
        /// Copy the string to a new char array.
        /// </summary>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">Length.</param>
        /// <returns>A new char array holding the desired portion of the string.</returns>
        public char[] ToArray( int startIndex, int length )
        {
            char[] data = new char[ length ];
            this.CopyTo( data, 0, startIndex, length );
            return data;
        }

        /// <summary>
        /// Copy a given segment of the string to a char array in a given spot.
        /// </summary>
        /// <param name="array">Char array.</param>
        /// <param name="arrayIndex">Spot in the char array where the string data will be placed.</param>
        /// <param name="startIndex">Index in the string of the first character to copy.</param>
        /// <param name="length">Number of characters to copy from the string.</param>
        public void CopyTo( char[] array, int arrayIndex, int startIndex, int length )
        {
            if ( array == null )
            {
                throw new ArgumentNullException( "array" );
            }
            // arrayIndex must leave room for length characters. The check on startIndex and length
            // runs only after this one.
            if ( arrayIndex + length > array.Length )
            {
                throw new ArgumentOutOfRangeException( "arrayIndex", "Invalid array index." );
            }
            this.CheckStartIndexAndLength( startIndex, length );
            // The write position is captured by the lambda and moves forward with every piece
            // Process passes on.
            int idx = arrayIndex;
            this.Process( startIndex, length, ( s ) =>
                {
                    // Every piece from Process lies inside the requested range, so the total
                    // copied equals length.
                    s.CopyTo( 0, array, idx, s.Length );
                    idx += s.Length;
                }
            );
        }

        /// <summary>
        /// Write part of the string to a given text writer.
        /// </summary>
        /// <param name="writer">Text writer.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">Length.</param>
        public void WriteTo( TextWriter writer, int startIndex, int length )
        {
            if ( writer == null )
            {
                throw new ArgumentNullException( "writer" );
            }
            this.CheckStartIndexAndLength( startIndex, length );
            this.Process( startIndex, length, ( s ) => writer.Write( s ) );
        }

        /// <summary>
        /// Write part of the string to a given stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="encoding">Encoding in which the string will be written.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">Length.</param>
        public void WriteTo( Stream stream, Encoding encoding, int startIndex, int length )
        {
            if ( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }
            if ( encoding == null )
            {
                throw new ArgumentNullException( "encoding" );
            }
            this.CheckStartIndexAndLength( startIndex, length );
            this.Process( startIndex, length,
                ( s ) =>
                {
                    // Each piece is encoded on its own. An encoding that writes a preamble or
                    // carries state across calls may produce different bytes than encoding the
                    // whole text at once would.
                    byte[] data = encoding.GetBytes( s );
                    stream.Write( data, 0, data.Length );
                }
            );
        }
        #endregion //-------------------------------------------------------------------- PUBLIC INTERFACE

        #region PRIVATE IMPLEMENTATION ---------------------------------------------------------

        private void DoPrepend( string value )
        {
            // value must not be null, because its Length is read. Empty strings are dropped, so
            // the piece list holds no empty entries.
            if ( value.Length > 0 )
            {
                // Inserting at index 0 shifts every existing piece, so each Prepend costs time in
                // proportion to the number of pieces.
                m_Data.Insert( 0, value );
                m_Length += value.Length;
            }
        }

        private void DoAppend( string value )
        {
            if ( value.Length > 0 )
            {
                m_Data.Add( value );
                m_Length += value.Length;
            }
        }

        private void DoClear()
        {
            m_Data.Clear();
            m_Length = 0;
        }

        private void CheckStartIndexAndLength( int startIndex, int length )
        {
            if ( startIndex < 0 )
            {
                throw new ArgumentOutOfRangeException( "startIndex" );
            }
            if ( length < 0 )
            {
                throw new ArgumentOutOfRangeException( "length" );
            }
            // The range may end exactly at m_Length. For a length of 5, startIndex 5 with length 0
            // is accepted.
            if ( startIndex + length > m_Length )
            {
                throw new ArgumentOutOfRangeException( "startIndex" );
            }
        }

        /// <summary>
        /// Walks the pieces in order and hands the action only the characters in [startIndex,
        /// startIndex + length), cutting the first and last pieces with Substring. For pieces "abc"
        /// and "def" with startIndex 2 and length 3, the action gets "c" and then "de". Callers
        /// check the range first, so the loop never asks for more than m_Length holds.
        /// </summary>
        private void Process( int startIndex, int length, Action<string> action )
        {
            // An empty range calls the action zero times, even when there are no pieces.
            if ( length == 0 )
            {
                return;
            }
            int totalCount = 0;
            int localCount = 0;
            foreach ( string item in m_Data )
            {
                // Pieces that end at or before startIndex are skipped. Only the piece that holds
                // startIndex is cut at the front. When startIndex falls exactly on a piece
                // boundary, that piece goes to the else branch and is taken from its start.
                if ( totalCount < startIndex )
                {
                    if ( startIndex < totalCount + item.Length )
                    {
                        int start = startIndex - totalCount;
                        // The first cut piece is shortened when the whole range ends inside it.
                        // For example, startIndex 1 and length 1 on "abc" gives "b".
                        int len = item.Length - start < length ? item.Length - start : length;
                        string s = item.Substring( start, len );
                        action.Invoke( s );
                        localCount += len;
                    }
                }
                else
                {
                    // A whole piece is passed as it is, with no copy, while it still fits in the
                    // remaining length.
                    if ( localCount + item.Length <= length )
                    {
                        action.Invoke( item );
                        localCount += item.Length;
                    }
                    else
                    {
                        // The range ends inside this piece. A result of zero means the range is
                        // already full, so the loop stops instead of visiting the remaining
                        // pieces.
                        int len = length - localCount;
                        if ( len <= 0 )
                        {
                            break;
                        }
                        string s = item.Substring( 0, len );
                        action.Invoke( s );
                        localCount += len;
                    }
                }
                // totalCount must move past every piece, including skipped ones, or the start test
                // above would compare against wrong offsets.
                totalCount += item.Length;
            } 
        }
        #endregion //-------------------------------------------------------------------- PRIVATE IMPLEMENTATION
    }
}
