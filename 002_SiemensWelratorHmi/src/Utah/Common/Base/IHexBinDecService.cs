namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    ///<summary>
    /// Interface which provides methods to receive the relevant HexBinDec(Property) information.
    ///</summary>
    public interface IHexBinDecService
    {
        ///<summary>
        /// The number of bits the property (e.g. Bit) accesses, in some cases 8, 16 or 32.
        ///</summary>
        int Bits { get; }
        ///<summary>
        /// The input mode, either Signed, Unsigned, Char or Bit.
        ///</summary>
        HexBinDecInputMode Mode { get; }
    }
}
