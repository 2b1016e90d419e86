namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Reports HMI messages to the message lists of the program.
    /// </summary>
    public interface IErrorService
    {
    }
}
