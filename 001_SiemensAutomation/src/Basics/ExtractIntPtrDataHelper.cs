using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    ///<summary>
    /// extract data from IntPtr
    /// derive class from IntPtr is not allowed by C#, should define this public static helper to do so
    ///</summary>
    [PublicUse]
    public static class ExtractIntPtrDataHelper
    {
        /// <summary>
        /// get the integer part from long
        /// </summary>
        /// <param name="param">long data</param>
        /// <returns>the low word in the long data</returns>
        public static int GetLowWordFromParam(IntPtr param)
        {
            // The low 16 bits cast to short keep their sign: 0xFFFF gives -1, not 65535.
            return (short)(LoWord(param));
        }

        /// <summary>
        /// get the high word of a long
        /// </summary>
        /// <param name="param">the long data contains two word of data</param>
        /// <returns>the high work in the long data</returns>
        public static int GetHighWordFromParam(IntPtr param)
        {
            // Bits 16 to 31 as a signed value; 0x8000_0000 gives -32768. Bits above 31 are
            // ignored.
            return (short)(HiWord(param));
        }

        /// <summary>
        /// get the low part of IntPtr
        /// </summary>
        /// <param name="param">the IntPtr data containing 64 bit data</param>
        /// <returns>the low 32 value of 64 bit data</returns>
        public static int GetLowIntFromParam(IntPtr param)
        {
            // Truncates to the low 32 bits; 0x1_0000_0005 gives 5.
            return (int)((long)param & 0xffffffff);
        }

        // Retrieves the low-order word from the specified value.  
        private static UInt16 LoWord(IntPtr param)
        {
            return (UInt16)((UInt32)(long)(param) & 0xFFFF);
        }

        // Retrieves the high-order word from the specified value.  
        private static UInt16 HiWord(IntPtr param)
        {
            return (UInt16)((UInt32)(long)(param) >> 16 & 0xFFFF);
        }
    }
}
