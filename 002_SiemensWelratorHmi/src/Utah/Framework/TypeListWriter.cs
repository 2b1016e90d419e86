namespace Siemens.Welrator.Hmi.Utah.Framework
{
	using System;
	using System.Collections;
	using System.Xml;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.FileService;
	using Siemens.Welrator.Hmi.Global.Common.Services;
	using Siemens.Welrator.Hmi.Utah.Common.Base.Threading;

	/// <summary>
	/// Writes the type list into the configuration cache file.
	/// </summary>
	internal class TypeListWriter : IDisposable
	{
		private XmlTextWriter writer;

		/// <summary>
		/// Initializes a new instance of the TypeListWriter class
		/// </summary>
		private TypeListWriter()
		{
			this.writer = null;
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			this.Close();
		}

		#endregion

		/// <summary>
		/// Synchronized write out the passed 'type list' to a the config-cache file.
		/// </summary>
		/// <param name="filename">
		/// The filename of the file to write the list into.
		/// </param>
		/// <param name="typeList">
		/// The type list to write into the specified file
		/// </param>
		internal static void Write(FilePath filename, IDictionary typeList)
		{
            var fileIoMutex = new FileIoMutex("ConfigurationCache", 5000, false, false);
            var cachePath = AppPaths.Instance.GetSubdirectoryFilePath("LocalApplicationData");
            fileIoMutex.ExecuteSynchronized(cachePath, () =>
            {
			    TypeListWriter writer = new TypeListWriter();
            
			    try
			    {
				    writer.Create(filename);
				    writer.WriteTypeList(typeList);

			    }
			    finally
			    {
				    writer.Close();
			    }
		    });
		}

		private void Create(FilePath filename)
		{
			this.Close();

			System.IO.Stream stream = null;
			if (!FileServiceFacade.FileService.ExistsFile(filename))
			{
				stream = FileServiceFacade.FileService.CreateFile(filename, null);
                // The file service cache is refreshed after creating a file so later ExistsFile
                // checks see it.
                FileServiceFacade.FileService.InvalidateCache();
			}
			else
			{
				// Whether this truncates an existing longer file depends on the file service.
				stream = FileServiceFacade.FileService.WriteFile(filename);
			}
			// A null encoding makes XmlTextWriter write UTF-8.
			this.writer = new XmlTextWriter(stream, null);
			this.writer.Formatting = Formatting.Indented;
			this.writer.Indentation = 4;
			this.writer.WriteStartDocument();
			this.writer.WriteStartElement("Utah.Typelist");
		}

		internal void Close()
		{
			if (this.writer != null)
			{
				// Closing the root element here assumes Create opened it; Close is a no-op when
				// there is no writer.
				this.writer.WriteEndElement();
				this.writer.WriteEndDocument();
				this.writer.Close();

				this.writer = null;
			}
		}

		internal void WriteTypeList(IDictionary typeList)
		{
			if (this.writer != null)
			{
                // If an empty list is passed, the complete list should be overwritten.
				this.writer.WriteStartElement("Typelist");

                if (typeList != null)
                {
                    foreach (string typeName in typeList.Keys)
                    {
                        object assemblyName = typeList[typeName];

                        if (assemblyName == null)
                        {
                            // Null values are written as "not found"; the reader skips these, so
                            // they do not come back on a reload.
                            this.WriteEntry(typeName, "not found");
                        }
                        else if (assemblyName is Type)
                        {
                            // A Type value is stored as its assembly's full name, not as the type
                            // itself.
                            this.WriteEntry(typeName, ((Type)assemblyName).Assembly.FullName);
                        }
                        else if (assemblyName is string)
                        {
                            // Values of any other type are dropped without a trace.
                            this.WriteEntry(typeName, (string)assemblyName);
                        }
                    }
                }
                
				this.writer.WriteEndElement();
			}
		}

		private void WriteEntry(string typeName, string assemblyName)
		{
			if (this.writer != null)
			{
				this.writer.WriteStartElement("Type");

				this.writer.WriteAttributeString("TypeName", typeName);
				this.writer.WriteAttributeString("AssemblyName", assemblyName);

				this.writer.WriteEndElement();
			}
		}
	}
}
