/*
 * Maps integers from 0 to MaxNum to keys of one to four characters and back. The number is written
 * in base 127, least significant digit first, and each digit is stored as a byte from 1 to 127.
 * Random keys are drawn again until one contains none of the dot, bracket or backslash characters.
 */
using System;
using System.Text;
using Siemens.Welrator.Hmi.BL.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class KeyGeneratorService : AbstractDlcBase, IKeyGeneratorService
    {
        #region Private Data

        private static readonly Random Random = new Random();
        private static readonly char[] InvalidChars = { '.', '[', ']', '\\' };

        /// <summary>
        /// Digits 0 to 126 plus 1 give bytes 1 to 127, each a single-byte ASCII character in UTF-8,
        /// so every byte becomes one character and a key round-trips through the encoding.
        /// </summary>
        private const int NumberBase = 127;
        private const int MaxNum = 260144640; // (127 ^ 4) - 1

        #endregion

        #region Methods implementing IKeyGeneratorService

        public string GetRandomKey()
        {
            while (true)
            {
                // Random.Next excludes its bound, so drawn values lie from 0 to MaxNum - 1.
                var randomValue = Random.Next(MaxNum);
                var resultKey = IntToKey(randomValue);
                if (KeyContainsInvalidChars(resultKey))
                {
                    // every generated key must be valid so generate new random key
                    continue;
                }
                return resultKey;
            }
        }

        /// <summary>
        /// Reads up to four bytes as base-127 digits, least significant first, subtracting 1 from
        /// each; missing high bytes count as 0. For example, a key of bytes 2 and 2 gives 1 + 1 *
        /// 127 = 128. The key needs at least one character.
        /// </summary>
        public int KeyToInt(string key)
        {
            // generates a value between 0 and 260144640
            var bytes = Encoding.UTF8.GetBytes(key);

            return (bytes[0] - 1) +
                   ((bytes.Length > 1) ? (bytes[1] - 1) * NumberBase : 0) +
                   ((bytes.Length > 2) ? (bytes[2] - 1) * NumberBase * NumberBase : 0) +
                   ((bytes.Length > 3) ? (bytes[3] - 1) * NumberBase * NumberBase * NumberBase : 0);
        }

        public string IntToKey(int number)
        {
            if (number > MaxNum)
            {
                throw new ArgumentException("The provided value is greater then the allowed maximum", "number");
            }

            // a byte has 255 possibilities so the value 127 should be enough
            var bytes = new byte[4];
            bytes[0] = (byte)((number % NumberBase) + 1);
            bytes[1] = (byte)(((number / NumberBase) % NumberBase) + 1);
            bytes[2] = (byte)(((number / NumberBase / NumberBase) % NumberBase) + 1);
            bytes[3] = (byte)(((number / NumberBase / NumberBase / NumberBase) % NumberBase) + 1);
            // For example, 128 gives digits 1, 1, 0, 0, stored as bytes 2, 2, 1, 1; the high bytes
            // equal to 1 stand for digit 0, so the length is 2.
            var length = bytes[3] > 1 ? 4 : (bytes[2] > 1 ? 3 : (bytes[1] > 1 ? 2 : 1)); // bytes are only added if the use any space

            return Encoding.UTF8.GetString(bytes, 0, length);
        }

        #endregion

        private bool KeyContainsInvalidChars(string key)
        {
            return key?.IndexOfAny(InvalidChars) > -1;
        }
    }
}
