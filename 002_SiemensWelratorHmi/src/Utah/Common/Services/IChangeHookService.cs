using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Tells the services registered for it about changes of HMI objects and their links.
    /// </summary>
    public interface IChangeHookService
    {
        void OnObjectChanged(object eventObject, HmiObjectEventArgs eventArgs, AffectedCategories affectedCategory, string propertyName, object oldValue);

        void OnObjectLinkChanged(object eventObject, AffectedCategories affectedCategory, string propertyName, object device);
    }
}
