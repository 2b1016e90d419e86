using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The textual reference manager.
    /// </summary>
    // _______________________________________________________________________
    public class HmiTextualReferenceManager
        : HmiObjectManager
    {
        /// <summary>
        /// Initializes a new instance of the HmiTextualReferenceManager class.
        /// </summary>
        // ___________________________________________________________________
        public HmiTextualReferenceManager()
            : base(typeof(HmiTextualReference))
        {
        }
        
        /// <summary>
        /// Creates an instance of HmiTextualReference.
        /// </summary>
        /// <param name="data">The base object.</param>
        /// <param name="device"></param>
        /// <returns>An instance of HmiTextualReference.</returns>
        // ___________________________________________________________________
        protected override HmiObject CreateBusinessLogic(ICoreObject data, IHmiObject device)
        {
            // always create one object
            return HmiTextualReference.CreateHmiTextualReference();
        }

    }

}
