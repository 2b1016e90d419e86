namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// The user's customization settings of the HMI.
    /// </summary>
    public interface ICustomizationService
    {
    }
}
