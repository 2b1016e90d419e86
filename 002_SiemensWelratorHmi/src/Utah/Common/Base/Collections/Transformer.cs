namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Turns the members of a collection into what the collection hands out.
    /// </summary>
    public abstract class Transformer
    {
        public abstract object Transform(object inputObject);
    }
}
