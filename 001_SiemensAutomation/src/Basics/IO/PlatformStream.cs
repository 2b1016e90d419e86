using System;
using System.IO;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.Basics.MetaService.Private;

namespace Siemens.Automation.Basics.IO
{
	/// <summary>
	/// Provides a stream for read a file or a package from disk.
	/// </summary>
	[Siemens.Automation.ComponentContracts.InternalUse]
	sealed public class PlatformStream : Stream
	{
		/// <summary>
		/// This extension replaces the requested file's extension to find the package that stands
		/// in for it.
		/// </summary>
		private const string MpkExtension = ".mpk";

		/// <summary>
		/// Initializes a new instance of the PlatformStream class.
		/// </summary>
		/// <param name="fileStream">An instance of an open existing file stream that
		/// should be used by the platform stream.</param>
		/// <param name="clearText">A value indicating whether the provided inner stream is clear text.</param>
		internal PlatformStream( Stream fileStream, bool clearText)
		{
			// The caller states whether the stream is clear text. That flag decides whether
			// GetInnerStream is allowed.
			m_FileStream = fileStream;
			m_ClearText = clearText;
		}

		/// <summary>
		/// Initializes a new instance of the PlatformStream class.
		/// </summary>
		///
		/// <param name="file">The filename including the path. The path can be relativ or absolute. The path is not
		/// allowed to reference a FileSystemStorage of the filesystemservice.</param>
		///
		/// <exception cref="ArgumentNullException">is thrown when no filename was provided.</exception>
		///
		/// <exception cref="FileNotFoundException">is thrown when no corresponding file or package can be
		/// found.</exception>
		internal PlatformStream( string file)
		{
			// Rooted paths are opened straight from disk. Relative paths are resolved against the
			// installation folder through the file service.
			if( Path.IsPathRooted(file))
			{
				this.InitAbsolutePlatformStream( file);
			}
			else
			{
				this.InitPlatformStream( file);
			}
		}

		/// <summary>
		/// Returns the innerstream used by the platformstream. This method can only be called when the PlatformStream
		/// implements cleartext files.
		/// </summary>
		/// <returns>The innerstream provided by the FileService or PackagingService.</returns>
		public System.IO.Stream GetInnerStream()
		{
			// The inner stream is only handed out for plain files. For a package it is the entry
			// stream, and the package itself is still owned here.
			if( m_ClearText == false)
			{
				throw new InvalidOperationException("It is not allowed to request the innerstream when the " +
					"PlatformStream is base on an archive.");
			}

			return m_FileStream;
		}

		#region System.IO.Stream Implementation

		/// <summary>
        /// Does not support by platform stream 
		/// </summary>
		public override bool CanSeek
		{
            get { return false; }
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override Int64 Length
		{
			get { throw new NotSupportedException ("The property Length is not supported."); }
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override Int64 Position
		{
			get { throw new NotSupportedException ("The property Position is not supported."); }
			set { throw new NotSupportedException ("The property Position is not supported."); }
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override IAsyncResult BeginRead(byte[] array, int offset, int length, AsyncCallback callback,
			Object state)
		{
			throw new NotSupportedException ("The method BeginRead is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override IAsyncResult BeginWrite(byte[] array, int offset, int length, AsyncCallback callback, Object state)
		{
			throw new NotSupportedException ("The method BeginWrite is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override int EndRead(IAsyncResult asyncResult)
		{
			throw new NotSupportedException ("The method EndRead is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override void EndWrite (IAsyncResult asyncResult)
		{
			throw new NotSupportedException ("The method EndWrite is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override Int64 Seek(Int64 offset, SeekOrigin origin)
		{
			throw new NotSupportedException ("The method Seek() is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public override void SetLength (Int64 value)
		{
			throw new NotSupportedException ("The method SetLength() is not supported.");
		}


		/// <summary>
		/// Does not support by platform stream.
		/// </summary>
		public static new Stream Synchronized (Stream stream)
		{
			throw new NotSupportedException ("The method Synchronized() is not supported.");
		}


		/// <summary>
		/// Is allways false.
		/// </summary>
		public override bool CanWrite
		{
			get {return false;}
		}


		/// <summary>
		/// Does not support by PlatformStream.
		/// </summary>
		public override void  Flush()
		{
			throw new NotSupportedException ("The method Flush() is not supported.");
		}


		/// <summary>
		/// Does not support by PlatformStream.
		/// </summary>
		public override void Write (Byte[] buffer, Int32 offset, Int32 count)
		{
			throw new NotSupportedException ("The method Write() is not supported.");
		}

		/// <summary>
		/// Always true if it is not closed.
		/// </summary>
		public override bool CanRead
		{
			// This throws ObjectDisposedException after disposal instead of returning false.
			get
			{
				this.CheckDisposed();
				return m_FileStream.CanRead;
			}
		}

		/// <summary>
		/// Reads a given extent and returns the amount of bytes read.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			this.CheckDisposed();
		
			// Both the requested count and the count actually read are logged, so short reads show
			// up in the events.
			MetaServiceEventSource.Log.BeginReadPlatformStream( count);

			// This may return fewer bytes than requested, and 0 at the end of the data.
			int numberOfBytesRead = m_FileStream.Read(buffer, offset, count);

			MetaServiceEventSource.Log.EndReadPlatformStream( numberOfBytesRead);

			return numberOfBytesRead;
		}
		#endregion


		#region Finalization and Disposing
		/// <summary>
		/// Releases the resources used by the PlatformStream object.
		/// </summary>
		/// <param name="disposing">"true" to release both managed and unmanaged resources; "false" to release only
		/// unmanaged resources.</param>
		protected override void Dispose( bool disposing)
		{
			try
			{
				// The flag makes disposal run only once. Close also reaches here through
				// base.Close.
				if( false == m_Disposed)
				{
					this.InternalClose();
					m_Disposed = true;
				}
			}
			finally
			{
				base.Dispose( disposing);
			}
		}

		/// <summary>
		/// Closes the the stream. Also all inner streams and packages are closed,
		/// independent of their reference count.
		/// </summary>
		public override void Close()
		{
			try
			{
				// InternalClose sets every field it closes to null, so calling it more than once
				// is harmless.
				this.InternalClose();
			}
			finally
			{
				base.Close();
			}
		}
		#endregion

		#region private methods
        /// <summary>
        /// Inits a platformstream from disk that valid absolute path
        /// </summary>
        /// <param name="file">The absolute file name</param>
		private void InitAbsolutePlatformStream(string file)
		{
			// 1. check if there exist a file on disc
			if( File.Exists(file))
			{
				// A plain file always wins over a package with the same base name.
				m_ClearText = true;
				m_FileStream = File.OpenRead(file);
			}
			else
			{
				// 2. check if there exists a Mpk file for this name
				string mpkFile = Path.ChangeExtension(file, MpkExtension);
				if( !File.Exists(mpkFile))
				{
					throw new PackagingException("For the corresponding file is no package existing");
				}
				// Only the file name, without its directory, is looked up inside the package.
				this.InitPackage(File.OpenRead(mpkFile), Path.GetFileName(file));
			}		
		}

        /// <summary>
        /// Inits a platformstream from a file or package on disk using the FileService
        /// </summary>
        /// <param name="file">The file name</param>
		private void InitPlatformStream( string file)
		{
			// 1. check if there exist a file on disc
            FilePath filePath = FilePath.CreateFilePath(FileServiceStrategy.Installation, file);
			if( FileServiceFacade.FileService.ExistsFile( filePath))
			{
				m_ClearText = true;
				m_FileStream = FileServiceFacade.FileService.ReadFile(filePath);
			}
			else // 2. check if there exists a Mpk file for this name
			{
				string mpkFile = Path.ChangeExtension(file, MpkExtension);
				filePath = FilePath.CreateFilePath( FileServiceStrategy.Installation, mpkFile);
				if( !FileServiceFacade.FileService.ExistsFile( filePath))
				{
					throw new PackagingException("For the corresponding file is no package existing");
				}
				InitPackage(FileServiceFacade.FileService.ReadFile( filePath), Path.GetFileName( file));
			}
		}

        /// <summary>
        /// Inits a platformstream from a package stream
        /// </summary>
        /// <param name="packageStream">The package stream</param>
        /// <param name="fileName">The inner file name</param>
		private void InitPackage( Stream packageStream, string fileName)
		{
			m_PackageStream = packageStream;
			// Both the package service and the package stream stay open while reading, and
			// InternalClose releases them.
			m_PackageService = PackagingAccess.Open( m_PackageStream);
			// On every failure path both are disposed and set to null before throwing, so nothing
			// is left open.
			if( !m_PackageService.Exists( fileName))
			{
				m_PackageService.Dispose();
				m_PackageService = null;
				m_PackageStream.Dispose();
				m_PackageStream = null;
				throw new PackagingException( string.Format("There is no file {0} existing in the  package", fileName));
			}
			string[] files = m_PackageService.GetFiles();
			// A package is accepted only if it holds exactly one entry, and that entry must be the
			// requested name.
			if( files.Length > 1)
			{
				m_PackageService.Dispose();
				m_PackageService = null;
				m_PackageStream.Dispose();
				m_PackageStream = null;
				throw new PackagingException("The package contains more than one file. " +
					"This is for an single file acces not valid");
			}
			// files[0] is the single entry, which the Exists check above confirms is the requested
			// file.
			m_FileStream = m_PackageService.OpenStream(files[0]);
		}

        /// <summary>
        /// This method could be used for a disposed check a this class
        /// </summary>
		private void CheckDisposed()
		{
			if( m_Disposed)
			{
				throw new ObjectDisposedException ("The PlatformStream is already disposed");
			}
		}
        /// <summary>
        /// This method is used to dispose a instance of this PlatformStream
        /// </summary>
		private void InternalClose()
		{
			// close filestream or package
			if( null != m_FileStream)
			{
				// The entry stream is closed before the package service and the package stream it
				// depends on.
				m_FileStream.Dispose();
				m_FileStream = null;
			}

			if( null != m_PackageService)
			{
				m_PackageService.Dispose();
				m_PackageService = null;
			}
			if( null != m_PackageStream)
			{
				m_PackageStream.Dispose();
				m_PackageStream = null;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// This property specifies whether the underlying stream is compressed or encrypted.
		/// </summary>
		public bool IsClearText
		{
			get
			{
				// This is true for plain files and false when the data comes from a package.
				return m_ClearText;
			}
		}
		#endregion

		#region Fields
		private Stream m_PackageStream;
		private Stream m_FileStream;
		private IPackagingService m_PackageService;
		private bool m_Disposed;
		private bool m_ClearText = false;
		#endregion
	}
}
