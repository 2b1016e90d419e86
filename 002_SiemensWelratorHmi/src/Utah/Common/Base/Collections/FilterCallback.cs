namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    ///
    /// This delegate can be used with
    /// <see cref="ArrayList"/>.
    /// 
    public delegate bool FilterCallback<T>(T currentObject);
}
