/*
 * Encrypts and decrypts byte arrays with AES, using either a freshly generated key and IV or ones
 * supplied by the caller. Each call creates a new encryptor or decryptor and runs the whole buffer
 * through it.
 */
using System;
using System.Security.Cryptography;

namespace Siemens.Automation.Basics
{
    internal sealed class Cryptography : IDisposable
    {
        readonly AesCryptoServiceProvider m_AesCryptoServiceProvider;

        internal Cryptography()
        {
            m_AesCryptoServiceProvider = new AesCryptoServiceProvider();
            m_AesCryptoServiceProvider.GenerateKey();
            m_AesCryptoServiceProvider.GenerateIV();
        }

        /// <summary>
        /// The provider's Key and IV setters reject sizes AES does not support.
        /// </summary>
        internal Cryptography(byte[] key, byte[] iv)
        {
            m_AesCryptoServiceProvider = new AesCryptoServiceProvider();
            m_AesCryptoServiceProvider.Key = key;
            m_AesCryptoServiceProvider.IV = iv;
        }

        /// <summary>
        /// The provider is disposed here, so Encrypt and Decrypt cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            m_AesCryptoServiceProvider.Dispose();
            GC.SuppressFinalize(this);
        }

        internal byte[] Encrypt(byte[] inputBuffer)
        {
            return Transform(m_AesCryptoServiceProvider.CreateEncryptor(), inputBuffer);
        }

        internal byte[] Decrypt(byte[] inputBuffer)
        {
            return Transform(m_AesCryptoServiceProvider.CreateDecryptor(), inputBuffer);
        }

        /// <summary>
        /// If the transform can handle several blocks at once, the whole buffer goes through one
        /// TransformFinalBlock call. Otherwise, for a buffer longer than one block, every block
        /// except the last goes through TransformBlock into temp, and the last 1 to blockSize bytes
        /// go through TransformFinalBlock. With block size 16 and length 40, temp is 32 bytes, the
        /// loop runs at offsets 0 and 16, and the final call takes 8 bytes from offset 32.
        /// </summary>
        private byte[] Transform(ICryptoTransform cryptoTransform, byte[] inputBuffer)
        {
            int inputBufferLength = inputBuffer.Length;
            if (!cryptoTransform.CanTransformMultipleBlocks)
            {
                int inputBlockSize = cryptoTransform.InputBlockSize;
                if (inputBufferLength > inputBlockSize)
                {
                    // Only full blocks will be transformed multiple.
                    var temp = new byte[((inputBufferLength - 1) / inputBlockSize) * inputBlockSize];
                    int currentArrayLength = 0;
                    int currentInputOffset = 0;
                    for (; currentInputOffset < (inputBufferLength - inputBlockSize); currentInputOffset += inputBlockSize)
                    {
                        currentArrayLength += cryptoTransform.TransformBlock(inputBuffer, currentInputOffset, inputBlockSize, temp, currentArrayLength);
                    }
                    var lastBlock = cryptoTransform.TransformFinalBlock(inputBuffer, currentInputOffset, (inputBufferLength - currentInputOffset));

                    var lastBlockLength = lastBlock.Length;
                    // The result is the transformed full blocks followed by the final block's
                    // output, whose length can differ from the input remainder because of padding.
                    var result = new byte[currentArrayLength + lastBlockLength];
                    Array.Copy(temp, 0, result, 0, currentArrayLength);
                    Array.Copy(lastBlock, 0, result, currentArrayLength, lastBlockLength);
                    return result;
                }
            }

            return cryptoTransform.TransformFinalBlock(inputBuffer, 0, inputBufferLength);
        }
    }
}
