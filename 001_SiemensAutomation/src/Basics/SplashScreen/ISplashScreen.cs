using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.SplashScreen
{
    /// <summary>
    /// Interface of the portal splash screen.
    /// </summary>
    /// <remarks>
    /// For internal use only.
    /// </remarks>
    [InternalUse]
    public interface ISplashScreen
    {
        /// <summary>
        /// Set owner form of the Tia Portal splash screen.
        /// </summary>
        void SetOwnerForm(Form ownerForm);
    }
}
