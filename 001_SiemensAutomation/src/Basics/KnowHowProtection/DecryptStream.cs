/*
 * Exposes protected project data as a read-only, forward-only stream. Initialize stores the source
 * stream and creates a crypto service from a DLL beside the executing assembly. It then inspects
 * the leading bytes to classify the data as plain XML, compressed first or encrypted first, and
 * builds a CryptoStream and DeflateStream chain in the matching order. Read pulls from the
 * outermost layer of that chain, or straight from the source when the data is plain. Flush and
 * Close work through the chain from the outer layer inward, and Close drains the decrypting layer
 * before closing it.
 */
#region Using directives
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System.Resources;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ObjectFrame.KnowHowProtection;
#endregion

namespace Siemens.Automation.Basics.KnowHowProtection
{
    [PublicUse]
    public class DecryptStream : Stream
    {
        /// <summary>
        /// Source stream; Close sets it to null, and Flush and Read treat null as disposed.
        /// </summary>
        private Stream m_Stream;
        /// <summary>
        /// Inflating layer; Initialize decides whether it wraps the source or the decrypting layer.
        /// </summary>
        private DeflateStream m_DecompressionStream;
        /// <summary>
        /// Decrypting layer; Initialize decides whether it wraps the source or the inflating layer.
        /// </summary>
        private CryptoStream m_DecryptionStream;
        /// <summary>
        /// True when the leading bytes contain "&lt;?xml ", or when no crypto service was created;
        /// Read then bypasses both layers.
        /// </summary>
        private bool m_FileNotEncrypted;
        /// <summary>
        /// True only when the crypto service instance was created; Flush and Close touch the layers
        /// only in that case.
        /// </summary>
        private bool m_AssemblyLoaded;

        //Introduced to achieve backward compatibility
        //With 3.2 version the first deflate method was taking place and after that the decrypt process was done.
        //This was the wrong order, because on saving process the first step the file saving in memory stream was done and then
        //the memory stream was protected with encrypt module (step1, with encrypt method - EncryptStream) and after that the compress (stdep2 with compress method - CompressStreams)
        private bool m_OldEncryptionOrder;

        #region Public methodss
        /// <summary>
        /// Passing a null helper makes Initialize use the service's default key.
        /// </summary>
        public DecryptStream(string filePath)
            : this(filePath, null)
        { }

        /// <summary>
        /// Passing a null helper makes Initialize use the service's default key.
        /// </summary>
        public DecryptStream(Stream streamToReadDecryptedData)
            : this(streamToReadDecryptedData, null)
        { }



        /// <summary>
        /// Instantiate DecryptStream class with native methods priovided by calling method
        /// </summary>
        /// <param name="nativeMethodsHelper">NativeMethodsHelper - containing k and i parameters generated in calling metod</param>
        /// <param name="filePath">string - path to file</param>
        public DecryptStream(string filePath, NativeMethodsHelper nativeMethodsHelper)
        {
            // Read-only FileStream that this instance owns and closes in Close.
            Stream sourceStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            this.Initialize(sourceStream, nativeMethodsHelper);
        }

        /// <summary>
        /// Instantiate DecryptStream class with native methods priovided by calling method
        /// </summary>
        /// <param name="nativeMethodsHelper">NativeMethodsHelper - containing k and i parameters generated in calling metod</param>
        /// <param name="streamToReadDecryptedData">Stream - file preparied by calling method</param>
        public DecryptStream(Stream streamToReadDecryptedData, NativeMethodsHelper nativeMethodsHelper)
        {
            // The caller's stream becomes m_Stream, so Close closes it too.
            this.Initialize(streamToReadDecryptedData, nativeMethodsHelper);
        }

        #endregion

        #region Stream methods and properties
        /// <summary>
        /// Reading only: CanWrite and CanSeek are false, and Length, Position, SetLength, Seek and
        /// Write all throw NotSupportedException.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override long Length
        {
            get
            {
                throw new NotSupportedException("The DecryptStream does not support seeking.");
            }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException("The DecryptStream does not support seeking.");
            }

            set
            {
                throw new NotSupportedException("The DecryptStream does not support seeking.");
            }
        }

        public override void Flush()
        {
            // A null source means Close has already run.
            if (m_Stream == null)
            {
                throw new ObjectDisposedException("DecryptStream");
            }

            if (this.m_AssemblyLoaded)
            {
                // Flushes the outer layer first; in the old order the CryptoStream wraps the
                // DeflateStream.
                if ( this.m_OldEncryptionOrder)
                {
                    //Perform backward compatibility. 
                    m_DecryptionStream.Flush();
                    // A CryptoStream built in Read mode reports CanWrite false, so for the chains
                    // built in Initialize FlushFinalBlock is skipped.
                    if (m_DecryptionStream.CanWrite)
                    {
                        m_DecryptionStream.FlushFinalBlock();
                    }
                    m_DecompressionStream.Flush();

                }
                else
                {
                    // In the new order the DeflateStream is outermost, so it is flushed before the
                    // CryptoStream.
                    m_DecompressionStream.Flush();
                    m_DecryptionStream.Flush();
                    if (m_DecryptionStream.CanWrite)
                    {
                        m_DecryptionStream.FlushFinalBlock();
                    }
                }
            }

            m_Stream.Flush();
        }

        public override void Close()
        {
            if (this.m_AssemblyLoaded)
            {
                //Perform backward compatibility. 
                if (this.m_OldEncryptionOrder)
                {
                    // Closes the outer CryptoStream first, draining it, then the inner
                    // DeflateStream.
                    this.CloseDecryptStream();
                    this.CloseDecompressionStream();
                }
                else
                {

                    // Closes the outer DeflateStream first; because it was opened with leaveOpen,
                    // the CryptoStream stays open until CloseDecryptStream closes it.
                    this.CloseDecompressionStream();
                    this.CloseDecryptStream();
                }

            }

            // Nulling m_Stream marks the instance disposed for Flush and Read and makes a repeated
            // Close skip this step.
            if (m_Stream != null)
            {
                m_Stream.Close();
                m_Stream = null;
            }
            
            base.Close();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("The DecryptStream does not support seeking and writing.");
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException("The DecryptStream does not support seeking.");            
        }

        public override int Read(byte[] buffer, Int32 offset, Int32 count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            // Example: for a buffer of length 10, offset 4 with count 7 gives 11 > 10 and throws.
            if ((offset + count) > buffer.Length)
            {
                throw new ArgumentException("(offset + count) > buffer.Length");
            }

            if ( m_Stream == null )
            {
                throw new ObjectDisposedException("DecryptStream");
            }

            // Plain data bypasses the chain even when Initialize built it.
            if ( m_FileNotEncrypted )
            {
                return m_Stream.Read(buffer, offset, count);
            }
            else if (m_OldEncryptionOrder)
            {
                // Old order: the CryptoStream is outermost and decrypts bytes already inflated
                // from the source.
                return (m_DecryptionStream.Read(buffer, offset, count));
            }
            else
            {
                // New order: the DeflateStream is outermost and inflates bytes already decrypted
                // from the source.
                return (m_DecompressionStream.Read(buffer, offset, count));
            }
            
        }

        public override void Write(byte[] buffer, Int32 offset, Int32 count)
        {
            throw new NotSupportedException("The DecryptStream does not support writing.");
        }

        #endregion

        #region Private routines

        /// <summary>
        /// Created becouse the AppDomain.CurrentDomain.Load(...) method could not be used
        /// Siemens.Automation.ObjectFrame.Impl.dll must exist in the directory of the executing assembly.
        /// </summary>
        /// <returns>Instance of ICryptoStream generated by reflaction</returns>
        private ICryptoStream LoadKnowHowProtectionAssembly()
        {
            // Example: "C:\bin" becomes "C:\bin\" before the DLL name is appended.
            string assemblyDirectory = PlatformUtilities.GetAssemblyDirectory(Assembly.GetExecutingAssembly());
            if (!assemblyDirectory.EndsWith("//") && !assemblyDirectory.EndsWith("\\"))
            {
                assemblyDirectory += @"\";
            }

            string fullPath = assemblyDirectory + "Siemens.Automation.ObjectFrame.Impl.dll";

            // This check runs before any load, so every constructor fails when the DLL is absent.
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("Siemens.Automation.ObjectFrame.Impl.dll");
            }

            Assembly assemblyInstance = AssemblyHelper.LoadAssembly(fullPath);

            // CreateInstance ignores case and returns null when the type is not found; Initialize
            // then takes its plain pass-through branch.
            return (ICryptoStream)assemblyInstance.CreateInstance("Siemens.Automation.ObjectFrame.KnowHowProtection.KnowHowProtectionService", true);            
        }

        private bool CheckIfFileEncrypted()
        {
            // Returns true when the first 50 bytes, read as text, contain "<?xml ". A non-seekable
            // stream returns false and nothing is read from it.
            bool retVal = false;

            byte[] startArray = new byte[50];
            if (this.m_Stream.CanSeek)
            {
                this.m_Stream.Read(startArray, 0, 50);
                // Rewinding to the start keeps the chain built later reading from the first byte.
                this.m_Stream.Seek(0, SeekOrigin.Begin);

                MemoryStream ms = new MemoryStream(startArray);
                StreamReader sr = new StreamReader(ms);

                string checkString = sr.ReadToEnd();
                if (checkString.Contains("<?xml "))
                {
                    retVal = true;
                }
                sr.Close();
                ms.Close();
            }

            return retVal;
        }

        private bool CheckIfFileCompressed()
        {
            // Returns true only when the first 64 bytes equal the table from
            // GetDeflater64BeginBytes, checked in order; the first mismatch returns false. A
            // non-seekable stream returns false without being read.
            bool retVal = false;
            Byte[] fileStreamStartArray = new Byte[64];

            if (this.m_Stream.CanSeek)
            {
                this.m_Stream.Read(fileStreamStartArray, 0, 64);

                //Return the file pointer back to its start position
                this.m_Stream.Seek(0, SeekOrigin.Begin);

                Byte[] deflate64begin = GetDeflater64BeginBytes();

                //Check to see if it is compresed
                for (int i = 0; i < deflate64begin.Length; i++)
                {
                    if ( fileStreamStartArray[i] != deflate64begin[i] )
                    {
                        return false;
                    }
                }
                
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Builds a new 64-entry array on each call, so the comparison loop checks all 64 leading
        /// bytes.
        /// </summary>
        private static byte[] GetDeflater64BeginBytes()
        {
            Byte[] deflate64begin = new byte[64] { 237, 189, 7,  96, 28, 73, 150, 37, 38, 47, 109, 202, 
                                                   123, 127, 74, 245, 74, 215, 224, 116, 161, 8, 128, 96, 
                                                   19, 36, 216, 144, 64, 16, 236, 193, 136, 205, 230, 146, 
                                                   236, 29, 105, 71, 35, 41, 171, 42, 129, 202, 101, 86, 
                                                   101, 93, 102, 22, 64, 204, 237, 157, 188, 247, 222, 123, 
                                                   239, 189, 247, 222 };
            return deflate64begin;
        }

        private void Initialize(Stream streamToReadDecrypt, NativeMethodsHelper nativeMethods)
        {
            // Set before the checks below, because they read and rewind this stream.
            this.m_Stream = streamToReadDecrypt;
            ICryptoStream cryptoStreamObject = LoadKnowHowProtectionAssembly();

            if (cryptoStreamObject != null)
            {
                m_AssemblyLoaded = true;
                var fileCompressed = this.CheckIfFileCompressed();
                m_FileNotEncrypted = this.CheckIfFileEncrypted();
                // Either a compressed start or plain XML selects the old order. A non-seekable
                // source always gets the new order because both checks return false.
                m_OldEncryptionOrder = fileCompressed || m_FileNotEncrypted;

                ICoreKey key = (nativeMethods == null || string.IsNullOrEmpty(nativeMethods.K) || string.IsNullOrEmpty(nativeMethods.I))
                    ? cryptoStreamObject.GenerateDefaultKey()
                    : cryptoStreamObject.NativeMethodsToKey(nativeMethods);

                SymmetricAlgorithm symmetricAlgorithm = cryptoStreamObject.GetSymmetricAlgorithm(key);

                ICryptoTransform decryptor = symmetricAlgorithm.CreateDecryptor(key.KeyValue, key.IvValue);

                if (!this.m_OldEncryptionOrder)
                {
                    // New order: decrypt the source, then inflate the decrypted bytes.
                    m_DecryptionStream = new CryptoStream(this.m_Stream, decryptor, CryptoStreamMode.Read);
                    m_DecompressionStream = new DeflateStream(this.m_DecryptionStream, CompressionMode.Decompress, true);
                }
                else
                {
                    // Old order: inflate the source, then decrypt; leaveOpen keeps m_Stream open
                    // until Close closes it explicitly.
                    m_DecompressionStream = new DeflateStream(this.m_Stream, CompressionMode.Decompress, true);
                    m_DecryptionStream = new CryptoStream(this.m_DecompressionStream, decryptor, CryptoStreamMode.Read);
                }
            }
            else
            {
                // Without the service no layers exist, so Read passes the data straight through
                // and Flush and Close touch only m_Stream.
                m_AssemblyLoaded = false;
                m_FileNotEncrypted = true;
            }
        }


        private static void ReadToEnd(Stream streamToRead)
        {
            // Reads in 0x2000-byte (8192) chunks and discards them, stopping at the first short
            // read. For example, reads of 8192, 8192 and then 300 bytes stop after the third.
            int defaultBufferLength = 0x2000;
            Byte[] tempArray = new Byte[defaultBufferLength];

            //Precautionary reader
            while (defaultBufferLength == streamToRead.Read(tempArray, 0, tempArray.Length))
            {
                //Loop while full buffers are read
            }
        }

        private void CloseDecompressionStream()
        {
            // Nulling the field makes a repeated Close do nothing here.
            if (m_DecompressionStream != null)
            {
                m_DecompressionStream.Close();
                m_DecompressionStream = null;
            }
        }

        private void CloseDecryptStream()
        {
            if (m_DecryptionStream != null)
            {
                // Drains the remaining decrypted data only when Read actually uses the chain.
                if (!m_FileNotEncrypted)
                {
                    ReadToEnd(m_DecryptionStream);
                }

                m_DecryptionStream.Close();
                m_DecryptionStream = null;
            }
        }

        #endregion
    }

}
