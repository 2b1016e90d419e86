namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// What a transparent text proxy forwards to: the text object (or text attribute) behind it,
    /// whose texts are read and written per culture.
    /// </summary>
    public interface ITtpImplementation : ITransparentTextProxy
    {
    }
}
