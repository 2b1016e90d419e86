using System;
using System.Text;
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	/// <summary>
	/// Helper class for work with Names and Paths
	/// </summary>
	/// <remarks>
	/// The WinCC Flexible runtime manages its objects in a hierarchy. 
	/// For example, a screen can contain objects of different types. 
	/// Each object can be addressed via its name in the hierarchy. 
	/// The path of the name in the full qualified name is separated by a backslash.
	/// </remarks>
	public class NameServiceHelper
	{
		/// <summary>
		/// The path separator which is a backslash.
		/// </summary>
		public const char SeparatorChar = '\\';

		/// <summary>
		/// The path separator converted to a string.
		/// </summary>
		public const string SeparatorString="\\";

		/// <summary>
		/// Private constructor, nobody can instantiate this class.
		/// </summary>
		private NameServiceHelper()
		{
		}
		
		/// <summary>
		/// Combine the path and name to a full qualified name.
		/// </summary>
		/// <param name="path">the path</param>
		/// <param name="name">the name</param>
		/// <returns>
		/// The combined to a fully qualified name.
		/// </returns>
		static public string Combine(string path, string name)
		{
			// path is empty
			if( path == null || path.Length == 0 )
			{
				// either path or name is null
				return name;
			}

			// either path or name is null 
			if ( name == null || name.Length == 0 )
			{
				// either path or name is null
				return path;
			}

			// Only one separator is removed when both sides have one; "a\\" and "\\b" give "a\\b",
			// while "a\\" and "\\\\b" keep a double separator.
			StringBuilder fullName = new StringBuilder( path );
			
			// The last character in path == '\' ?
			if ( SeparatorChar == path[path.Length - 1] )
			{
				// if so then don't need 'SeparatorChar'
				// remove them if the name starts also with a backslash.
				if ( SeparatorChar == name[0] )
				{
					// backslash extra
					fullName.Append(name, 1,  name.Length - 1);
				}
				else
				{
					// no backslash,
					fullName.Append(name);
				}
			}
			else
			{
				// no backslash,
				// Does the name start with a backslash?
				if ( SeparatorChar != name[ 0 ] )
				{
					// add the missing 'SeparatorChar'!
					fullName.Append( SeparatorChar );
				}
				// add the name
				fullName.Append(name);
			}
		  return fullName.ToString();
		} //Combine
		
		/// <summary>
		/// Gets the name from the fully qualified name. 
		/// </summary>
		/// <param name="fullName">the fully qualified name</param>
		/// <returns>the name from the fully qualified name</returns>
		/// <exception cref="ArgumentNullException">if the fullName is null.</exception>
		static public string GetName(string fullName)
		{
			//check the argument for correctness
			if( fullName == null )
			{
				throw new ArgumentNullException( "fullName" );
			}
			int nameStartPosition = fullName.LastIndexOf(SeparatorChar);			
			if( -1 < nameStartPosition )
			{
				// A trailing separator gives an empty name, as in "a\\b\\" giving "".
				return fullName.Substring( nameStartPosition + 1);
			}
			return fullName;
		} //GetName
		
		/// <summary>
		/// Gets the path from the fully qualified name.
		/// </summary>
		/// <param name="fullName">the fully qualified name</param>
		/// <returns>the path from the fully qualified name</returns>
		/// <remarks>
		/// If the fullName null, then null will be returned.<br />
		/// If no path is specified an empty string will be returned.<br />
		/// If the fullName does not contain a separtor, then an empty string will be returned.
		/// </remarks>																			
		static public string GetPath(string fullName)
		{
			if( fullName == null )
			{
				return null;
			}

			// find the last index os SeparatorChar
			int nameStartPosition = fullName.LastIndexOf( SeparatorChar );		
			
			// no separatorchar in the fullname
			if( -1 >= nameStartPosition )
			{
				return string.Empty;
			}
			// return the path
			return fullName.Substring(0, nameStartPosition);
		} //GetPath

		/// <summary>
		/// Splits the root name by the 'SeperatorChar' into the entities.
		/// An empty path means the root of the objecttree of the project.
		/// A path with at least one SeperatorChar will be split in the entities.
		/// </summary>
		/// <param name="path">the path to split</param>
		/// <returns>the splitted path in entities</returns>
		/// <exception cref="ArgumentNullException">if the path is null.</exception>
		static public string[] SplitPath(string path)
		{
			// check the argument for correctness
			if( path == null )
			{				
				throw new ArgumentNullException("path");
			}
			
			// Empty parts are kept, so "" gives one empty entity and "a\\\\b" gives "a", "", "b".
			return path.Split( new char[]{ SeparatorChar } );
		} //SplitPath
	} //class NameServiceHelper
}
