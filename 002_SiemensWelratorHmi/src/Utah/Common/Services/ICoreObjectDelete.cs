using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Deletes core objects for the HMI.
    /// </summary>
    public interface ICoreObjectDelete
    {
        void Delete(ICoreObject coreObject);
    }
}
