/*
 * Declares the startup contract: one Run call that receives the command-line arguments, a
 * completion callback and a splash screen.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.SplashScreen;

namespace Siemens.Automation.Basics.Bootstrapper
{
    [PublicImplements]
    public interface IStarter
    {
        void Run(CommandLineArguments commandLineArguments, InitializationCompletedCallback OnInitializationCompleted, ISplashScreen splashScreen);
    }
}
