using System;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Management;
using Siemens.Automation.ObjectFrame.KnowHowProtection;

namespace Siemens.Automation.Basics.KnowHowProtection
{
	/// <summary>
	/// The stream is write-only. Bytes pass through a DeflateStream into a CryptoStream and then
	/// into the target stream, so data is compressed first and encrypted second.
	/// </summary>
	[Siemens.Automation.ComponentContracts.PublicUse]
	public class EncryptStream : System.IO.Stream
	{
		public NativeMethodsHelper NativeMethodsHelper { get; private set; }
		private Stream m_Stream;
		private DeflateStream m_CompressionStream;
		private CryptoStream m_EncryptionStream;

		/// <summary>
		/// Initializes a new instance of the EncryptStream class.
		/// </summary>
		/// <param name="filePath">The disk filename where to store the encrypted platform stream using the KnowHowProtection implementation.</param>
		/// <param name="hasNativeMethods">True if native method will be used false otherwise.</param>		
		public EncryptStream(string filePath, bool hasNativeMethods = false)
		{			
			// FileMode.Create truncates an existing file. The file is owned by this instance and
			// is closed by Close.
			FileStream outputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
			Initialize(outputStream, hasNativeMethods); 
		}

		/// <summary>
		/// Initializes a new instance of the EncryptStream class.
		/// </summary>
		/// <param name="streamToStoreEncryptedData">The stream about target where to store the encrypted platform stream using KnowHowProtection implementation </param>
		/// <param name="hasNativeMethods">True if native method will be used false otherwise.</param>
		public EncryptStream(Stream streamToStoreEncryptedData, bool hasNativeMethods = false)
		{		
			// The caller's stream becomes owned by this instance, and Close closes it too.
			Initialize(streamToStoreEncryptedData, hasNativeMethods);			      
		}

		/// <summary>
		/// Creates the encryption and compression streams on top of the target stream.
		/// </summary>
		/// <param name="streamToStoreEncrypt">The stream that receives the encrypted data.</param>
		/// <param name="hasNativeMethods">True if native method will be used false otherwise.</param>
        private void Initialize(Stream streamToStoreEncrypt, bool hasNativeMethods)
		{
            // m_Stream doubles as the open/closed flag: Write and Flush throw
            // ObjectDisposedException once Close has set it to null.
            this.m_Stream = streamToStoreEncrypt;
      
            ICryptoStream iCryptoStream = LoadKnowHowProtectionAssembly();
            // With hasNativeMethods a fresh key is generated; otherwise the service's default key
            // is used.
            ICoreKey keys = hasNativeMethods ? iCryptoStream.GenerateKey() : iCryptoStream.GenerateDefaultKey();
            // The same key and IV pair must be used to build the matching decryptor when the data
            // is read back.
            ICryptoTransform cryptoTransform = iCryptoStream.GetSymmetricAlgorithm(keys).CreateEncryptor(keys.KeyValue, keys.IvValue);

            // Key and IV are kept only in protected form, together with the key type as an int, so
            // the consumer of NativeMethodsHelper can later rebuild the decryptor.
            this.NativeMethodsHelper = new NativeMethodsHelper(NativeMethodsHelper.Protect(keys.KeyValue), NativeMethodsHelper.Protect(keys.IvValue), (int)keys.KeyType);
            
            // The chain is built from the inside out: the target stream first, then encryption
            // over it, then compression over the encryption.
            this.m_EncryptionStream = new CryptoStream(this.m_Stream, cryptoTransform, CryptoStreamMode.Write);
            // leaveOpen is true, so closing the DeflateStream does not close the CryptoStream.
            // Close must therefore finish and close the encryption layer itself.
            this.m_CompressionStream = new DeflateStream(this.m_EncryptionStream, CompressionMode.Compress, true);
		}
	
	
		/// <summary>
		/// Is Always false
		/// </summary>
		public override bool CanRead
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Is Allways true
		/// </summary>
		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Is Allways false.
		/// </summary>
		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Throws a NotSupportedException
		/// </summary>
		public override long Length
		{
			get
			{
				throw new NotSupportedException("The EncryptStream does not support seeking.");
			}
		}


		/// <summary>
		/// Throws a NotSupportedException
		/// </summary>
		public override long Position
		{
			get
			{
				throw new NotSupportedException("The EncryptStream does not support seeking.");
			}
			set
			{
				throw new NotSupportedException("The EncryptStream does not support seeking.");
			}
		}


		/// <summary>
		/// Writes the given bytes compressed and encrypted to the underlying stream.
		/// </summary>
		/// <param name="buffer">The bytes to write.</param>
		/// <param name="offset">The position in the buffer to start writing from.</param>
		/// <param name="count">The number of bytes to write.</param>
		/// <exception cref="ArgumentException">
		/// The sum of "offset" and "count" is larger than the buffer length.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// "buffer" is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// "offset" or "count" is negative.
		/// </exception>
		/// <exception cref="IOException">
		/// An I/O error occurs, such as the specified file cannot be found or opened.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// Methods were called after the stream was closed.
		/// </exception>
		public override void Write(byte[] buffer, int offset, int count)
		{
			// The arguments are validated before the disposed check, so bad arguments on a closed
			// stream still report the argument error.
			if( buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}
			if( offset < 0)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			if( count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			// Example: with a buffer of length 10, offset 8 and count 3 give 11, so this throws.
			if( offset+ count > buffer.Length)
			{
				throw new ArgumentException("(offset + count) > buffer.Length");
			}

			if( null == m_Stream)
			{
				throw new ObjectDisposedException("EncryptStream");
			}
			// The outermost layer is written to. The encrypted output may reach m_Stream only
			// later, because both layers buffer.
			m_CompressionStream.Write( buffer, offset, count);

		}

		/// <summary>Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		/// <exception cref="IOException">An I/O error occurs.</exception>
		public override void Flush()
		{
			if( null == m_Stream)
			{
				throw new ObjectDisposedException("EncryptStream");
			}		
			// Flushing runs from the outermost to the innermost layer, so whatever each layer has
			// buffered can move down to the target stream.
			m_CompressionStream.Flush();
			m_EncryptionStream.Flush();
			m_Stream.Flush();
		}

		/// <summary>
		/// Closes the innerstream. 
		/// </summary>
		public override void Close()
		{	
			// Close runs from the outside in. The compressor must close first so its trailing
			// bytes reach the cryptor before the final block is written. Each field is set to
			// null, so a second Close does nothing.
			if( null != m_CompressionStream)
			{
				m_CompressionStream.Close();
				m_CompressionStream = null;
			}
			if( null != m_EncryptionStream)
			{
				// This writes the last, padded cipher block. Without it the encrypted data would
				// be cut short.
				m_EncryptionStream.FlushFinalBlock();
				m_EncryptionStream.Close();
				m_EncryptionStream = null;
			}
			if( null != m_Stream)
			{
				m_Stream.Close();
				m_Stream = null;
			}					
			base.Close ();
		}


		/// <summary>
		/// Throws a NotSupportedException
		/// </summary>
		public override void SetLength(long value)
		{
			throw new NotSupportedException("The EncryptStream does not support seeking.");
		}


		/// <summary>
		/// Throws a NotSupportedException
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException("The EncryptStream does not support seeking.");
		}


		/// <summary>
		/// Throws a NotSupportedException
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException("The EncryptStream does not support reading.");
		}

        /// <summary>
        /// opens KnowHowProtection Assembly of Siemens.Automation.ObjectFrame.Impl.dll
        /// </summary>
        private ICryptoStream LoadKnowHowProtectionAssembly()
        {
            // load siemens.automation.objectframe.impl.dll
            string exeDirectory = PlatformUtilities.GetAssemblyDirectory(System.Reflection.Assembly.GetExecutingAssembly());
            // This makes sure the directory ends in a separator before the file name is appended.
            if (!(exeDirectory.EndsWith("//") || exeDirectory.EndsWith("\\")))
            {
                exeDirectory += @"\";
            }
            string filepathImpl = exeDirectory + "Siemens.Automation.ObjectFrame.Impl.dll";
            // A missing implementation DLL fails here with FileNotFoundException instead of
            // failing later during loading.
            if (!File.Exists(filepathImpl))
            {
                throw new System.IO.FileNotFoundException("Siemens.Automation.ObjectFrame.Impl.dll");
            }
            Assembly implAssembly = AssemblyHelper.LoadAssembly(filepathImpl);
            // The service type is created by name with its public parameterless constructor and
            // cast to ICryptoStream. The cast throws if the type does not implement that
            // interface.
            return (ICryptoStream)implAssembly.CreateInstance("Siemens.Automation.ObjectFrame.KnowHowProtection.KnowHowProtectionService",
                true, BindingFlags.Instance | BindingFlags.Public, null, null, null, null);
        }
	}
}
