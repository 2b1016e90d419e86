namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Names the string table ConversionExceptionResource.resx (embedded beside this type) that holds
    /// the messages of the number type converters.
    /// </summary>
    internal sealed class ConversionExceptionResource
    {
        private ConversionExceptionResource()
        {
        }
    }
}
