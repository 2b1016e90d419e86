namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    ///<summary>
    /// How a HexBinDec property reads its input.
    ///</summary>
    public enum HexBinDecInputMode
    {
        Signed,
        Unsigned,
        Char,
        Bit
    }
}
