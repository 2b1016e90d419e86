using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Finds or creates the textual reference a typed name stands for.
    /// </summary>
    public interface IHmiObjectHandleTypeConverterTRefProvider
    {
        HmiObjectHandle GetHmiObjectHandle(IHmiObjects objects, string name, ITypeDescriptorContext context);

        IHmiObject CreateTextualReference(IHmiObjects manager, string name, HmiObjectHandle parent, ITypeDescriptorContext context);
    }
}
