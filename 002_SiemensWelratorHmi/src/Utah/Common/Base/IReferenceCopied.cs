using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The object with the IReferenceCopied gets a function CheckAndFixReference can be used to do some
    /// specially check and fixes. It is not an interface on the duplicated object,
    /// but on each object (ex: Annotations) from object duplicated during a multi duplicate
    /// (Project merger execution).
    /// </summary>
    public interface IReferenceCopied
    {
        /// <summary>
        /// The function is called for every HmiObject in a figure, that is been referenced
        /// by the annotation <paramref name="sender"/>.
        /// You can check for <paramref name="referencedObject"/> if you want to apply special fix mechanisms.
        /// </summary>
        /// <param name="sender">The object with the annotation.</param>
        /// <param name="referencedObject">The HmiObject that has been referenced.</param>
        /// <param name="fixedObject">Is <paramref name="referencedObject"/>, if nothing should be fixed.
        /// Or another object, if the function decides to fix the reference.</param>
        /// <param name="merger">The project merger class responsible for this function call.</param>
        /// <returns><see langword="true"/>, if the merge process should continue processing.
        /// <see langword="false"/>, if the project merger execution should be stopped.</returns>
        bool CheckAndFixReference(object sender, object referencedObject,
                                  out object fixedObject,
                                  IProjectMerger merger);
    }
}
