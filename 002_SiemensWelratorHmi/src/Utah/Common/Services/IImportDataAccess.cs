namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// What an import brought into the project.
    /// </summary>
    public interface IImportDataAccess
    {
    }
}
