/*
 * Loads a type-name-to-assembly-name dictionary from an XML cache file while holding the
 * "ConfigurationCache" file mutex that TypeListWriter.Write takes on the same path. Read drives
 * one throwaway instance. Open finds the file and its root element, ReadContents walks to the list
 * element and collects its entries, and the collected Hashtable is returned. The reader field
 * carries the XML cursor between these private steps, so each step starts where the previous one
 * stopped. XML errors are logged and give a null or partial result instead of an exception.
 */
namespace Siemens.Welrator.Hmi.Utah.Framework
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Threading;
	using System.Xml;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.FileService;
	using Siemens.Welrator.Hmi.Global.Common.Services;
	using Siemens.Welrator.Hmi.Utah.Common.Base.Threading;
	using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

	/// <summary>
	/// Reads the type list from the configuration cache file.
	/// </summary>
	internal class TypeListReader : IDisposable
	{
		private XmlTextReader reader;

		/// <summary>
		/// Filled only by ReadTypeList; stays null when the list element is missing or self-closed.
		/// </summary>
		private IDictionary typeList;

        // Some constants to compensate in case that the OS takes to much time to 
        // release its locks after read/write operations on the cache file.
        private const int s_RetrySleepTime = 500;
        /// <summary>
        /// Five retries give up to six open attempts and about 2.5 seconds of sleep before the
        /// IOException is rethrown.
        /// </summary>
        private const int s_MaxRetries = 5;

		/// <summary>
		/// Initializes a new instance of the TypeListReader class
		/// </summary>
		private TypeListReader()
		{
			this.reader = null;
			this.typeList = null;
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			if (this.reader != null)
			{
				((IDisposable)this.reader).Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Synchronized read of the type list from the config-cache file.
		/// </summary>
		/// <param name="filename">The file to read the list from.</param>
		/// <returns>The type list, or null if it could not be read.</returns>
		internal static IDictionary Read(FilePath filename)
		{
            // Stays null unless the file exists, the root is found and a non-empty list element is
            // read; the lambda assigns it through the closure.
            IDictionary typeList = null;    

            var fileIoMutex = new FileIoMutex("ConfigurationCache", 5000, false, false);
            var cachePath = AppPaths.Instance.GetSubdirectoryFilePath("LocalApplicationData");
            fileIoMutex.ExecuteSynchronized(cachePath, () =>
            {
                TypeListReader reader = new TypeListReader();
                try
                {
                    if (reader.Open(filename))
                    {
                        // The return value is not checked: TypeList itself shows whether a list
                        // was read, and an open but entry-less list element yields an empty
                        // dictionary, not null.
                        reader.ReadContents();
                        typeList = reader.TypeList;
                    }
                }
				catch (XmlException ex)
				{
					ErrorLogFile.AddMessageToLogFile(Assembly.GetExecutingAssembly(), ex, "Read");
                    typeList = null;    
				}
				finally
				{
					// Runs even when an exception leaves the lambda, such as the IOException
					// rethrown by CreateReaderForReading, which is not caught here.
					reader.Close();
				}
            });

			return typeList;
		}

		private bool Open(FilePath filename)
		{
			this.Close();

			this.reader = TypeListReader.CreateReaderForReading(filename);
			if (this.reader != null)
			{
				try
				{
					return this.AdvanceToContent();
				}
				catch (XmlException ex)
				{
					ErrorLogFile.AddMessageToLogFile(this, ex, "Open");
				}
			}

			return false;
		}

		private static XmlTextReader CreateReaderForReading(FilePath filename)
		{
			XmlTextReader reader = null;

			if (FileServiceFacade.FileService.ExistsFile(filename))
			{
                var trialCount = 0;
                // The whole open is repeated on IOException: with trialCount 0 through 4 each
                // failure sleeps and retries, and the sixth failure rethrows.
                while (true){
                    try
                    {
                        var stream = FileServiceFacade.FileService.ReadFile(filename);
				        reader = new XmlTextReader(stream);
				        reader.WhitespaceHandling = WhitespaceHandling.None;
				        // With DTDs prohibited, a document that contains one raises XmlException
				        // while reading, which the callers log.
				        reader.DtdProcessing = DtdProcessing.Prohibit;
                    } catch (IOException)
                    {
                        if (trialCount < s_MaxRetries){
                            Thread.Sleep(s_RetrySleepTime);
                            trialCount++;
                        } else {
                            throw;
                        }
                        continue;
                    }
				    break;
                }
			}

			return reader;
		}

		/// <summary>
		/// Search start element "utah.typelist"
		/// </summary>
		/// <returns>
		/// True if the start element could be found and false otherwise.
		/// </returns>
		private bool AdvanceToContent()
		{
				bool result = false;

				try
				{
					while (this.reader.Read())
					{
						// The name match ignores case, so the writer's "Utah.Typelist" root
						// satisfies it; only the outermost element counts.
						if ((XmlNodeType.Element == this.reader.NodeType) &&
							(0 == string.Compare(this.reader.Name, "utah.typelist", true, CultureInfo.InvariantCulture)) &&
							(0 == this.reader.Depth))
						{
							// A self-closed root holds no list, so it reports failure.
							result = !this.reader.IsEmptyElement;
							break;
						}
					}
				}
				catch (XmlException ex)
				{
					ErrorLogFile.AddMessageToLogFile(this, ex, "AdvanceToContent");
					result = false;
				}

				return result;
		}

		private void Close()
		{
			if (this.reader != null)
			{
				this.reader.Close();

				this.reader = null;
			}
		}

		private bool ReadContents()
		{
			bool result = false;

			if (this.AdvanceToListStart())
			{
				if (0 == string.Compare(this.reader.Name, "typelist", true, CultureInfo.InvariantCulture) && (1 == this.reader.Depth))
				{
					result = this.ReadTypeList();
				}
			}

			return result;
		}

		private bool AdvanceToListStart()
		{
			bool result = false;

			try
			{
				while (this.reader.Read())
				{
					if (XmlNodeType.Element == this.reader.NodeType)
					{
						// Elements other than the depth-1 list element are passed over; the root's
						// end tag at depth 0 ends the search with false.
						if ((1 != this.reader.Depth) || (0 != string.Compare(this.reader.Name, "typelist", true, CultureInfo.InvariantCulture)))
						{
							continue;
						}

						result = true;
						break;
					}
					else if (
						(XmlNodeType.EndElement == this.reader.NodeType) &&
						(0 == this.reader.Depth))
					{
						break;
					}
				}
			}
			catch (XmlException ex)
			{
				ErrorLogFile.AddMessageToLogFile(this, ex, "AdvanceToListStart");
				result = false;
			}
			catch (NullReferenceException e)
			{
				ErrorLogFile.AddMessageToLogFile(this, e, "AdvanceToListStart");
				result = false;
			}
			return result;
		}

		private bool ReadTypeList()
		{
			bool result = false;

			if ((XmlNodeType.Element == this.reader.NodeType) && (0 == string.Compare(this.reader.Name, "typelist", true, CultureInfo.InvariantCulture)) && (1 == this.reader.Depth))
			{
				try
				{
					// A self-closed list element leaves typeList null, while an open one with no
					// entries gives an empty Hashtable.
					if (!this.reader.IsEmptyElement)
					{
						this.typeList = new Hashtable();

						// ReadType returns false once no further entry remains, so the loop needs
						// no body.
						while (this.ReadType(this.typeList))
						{
						}

						result = true;
					}
				}
				catch (XmlException ex)
				{
					ErrorLogFile.AddMessageToLogFile(this, ex, "ReadTypeList");
					result = false;
				}
			}

			return result;
		}

		private bool ReadType(IDictionary typeList)
		{
			bool result = false;

			if (this.AdvanceToNextType())
			{
				string typeName = this.reader["TypeName"];
				string assemblyName = this.reader["AssemblyName"];

				// Entries missing either attribute, or marked "not found" as the writer does for a
				// null assembly, are skipped but still count as read, so the loop goes on. A
				// repeated TypeName makes Hashtable.Add throw ArgumentException.
				if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(assemblyName) && (string.CompareOrdinal(assemblyName, "not found") != 0))
				{
					typeList.Add(typeName, assemblyName);
				}

				result = true;
			}

			return result;
		}

		private bool AdvanceToNextType()
		{
			bool result = false;

			try
			{
				while (this.reader.Read())
				{
					// Search node
					if (XmlNodeType.Element == this.reader.NodeType)
					{
						// Only elements named type at depth 2, directly inside the list, are
						// entries: in <Utah.Typelist><Typelist><Type TypeName="A"
						// AssemblyName="B"/></Typelist></Utah.Typelist> the depths are 0, 1 and 2,
						// and A maps to B.
						if ((2 != this.reader.Depth) || (0 != string.Compare(this.reader.Name, "type", true, CultureInfo.InvariantCulture)))
						{
							continue;
						}

						result = true;
						break;
					}
					// Found end element "typelist"
					else if (
						(XmlNodeType.EndElement == this.reader.NodeType) &&
						(1 == this.reader.Depth))
					{
						// The list element's end tag at depth 1 means no entries remain.
						break;
					}
				}
			}
			catch (XmlException ex)
			{
				ErrorLogFile.AddMessageToLogFile(this, ex, "AdvanceToNextType");
				result = false;
			}
			catch (NullReferenceException e)
			{
				ErrorLogFile.AddMessageToLogFile(this, e, "AdvanceToNextType");
				result = false;
			}

			return result;
		}

		private IDictionary TypeList
		{
			get
			{
				return this.typeList;
			}
		}
	}
}
