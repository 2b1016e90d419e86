namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Converts the HMI objects that a <see cref="HmiObjectDirector"/> walks: the director
    /// initializes the builder, hands it every object and every reference it reaches, and closes it.
    /// </summary>
    public interface IHmiObjectBuilder
    {
        /// <summary>Called once at the start of each transformation.</summary>
        /// <param name="director">The director that drives the builder.</param>
        void Initialize(HmiObjectDirector director);

        /// <summary>Converts a root object, or an ancestor written before a redirected root.</summary>
        /// <param name="rootDepth">The depth of the object.</param>
        /// <param name="maxDepth">The depth limit of the walk from this object.</param>
        /// <param name="hmiObject">The object.</param>
        void ConvertObject(int rootDepth, int maxDepth, IHmiObject hmiObject);

        /// <summary>Converts an object reached from another one by a reference or as a child.</summary>
        /// <param name="rootDepth">The depth limit of the walk.</param>
        /// <param name="state">The iterator's state at the reached object.</param>
        void ConvertReference(int rootDepth, ObjectIteratorState state);

        /// <summary>Called once at the end of each transformation.</summary>
        void Close();
    }
}
