using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.HmiOperatingStates
{
    /// <summary>
    /// Resets the disabling state of the object factory when disposed.
    /// </summary>
    internal class HmiObjectFactoryDisabler : IDisposable
    {
        #region --- Constructor ---
        /// <summary>
        /// Called on every Dispose, so a second Dispose resets the state a second time.
        /// </summary>
        private readonly Action s_ResetDisablingState;
  
        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObjectFactoryDisabler"/> class.
        /// </summary>
        /// <param name="resetDisablingState">The method that invokes the reset of the object factory.</param>
        public HmiObjectFactoryDisabler(Action resetDisablingState)
        {
            if (resetDisablingState == null)
            {
                throw new ArgumentNullException("resetDisablingState");
            }
     
            s_ResetDisablingState = resetDisablingState;
        }
        #endregion
  
        #region --- IDisposable implementation ---
   
        /// <summary>
        /// On dispose, reset the disabling state.
        /// </summary>
        public void Dispose()
        {
            s_ResetDisablingState();
        }
        #endregion
  }
}
