/*
 * Parses the command line, prints the switch list when it is invalid or when -help is given, and
 * otherwise creates the IStarter named by -bootstrapper (or DefaultStarter) by reflection and runs
 * it. The number Main returns is the process exit code.
 */
using System;
using Siemens.Automation.Basics.Bootstrapper;

namespace Siemens.Starter
{
    /// <summary>
    /// The program's entry: parses the command line and runs the IStarter it names (-bootstrapper=),
    /// or the default one.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Assembly-qualified, so Type.GetType looks for the type in the Starter assembly instead
        /// of only the calling assembly and mscorlib.
        /// </summary>
        private const string DefaultStarterTypeName = "Siemens.Starter.DefaultStarter, Starter";

        /// <summary>
        /// Starts the program; returns 0 on success and for -help, 1 for an invalid command line,
        /// 2 when the start fails.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            var arguments = new CommandLineArguments(args);
            // The validity check comes before -help, so an invalid command line exits with 1 even
            // when -help is on it.
            if (!arguments.IsCommandLineValid)
            {
                Console.Error.WriteLine("Invalid command line: " + string.Join(" ", args));
                PrintSwitches(Console.Error);
                return 1;
            }
            if (arguments.IsHelpDefined)
            {
                PrintSwitches(Console.Out);
                return 0;
            }

            try
            {
                string starterTypeName = arguments.IsBootStrapperDefined ? arguments.BootStrapper : DefaultStarterTypeName;
                // With throwOnError true, Type.GetType throws for a name it can't resolve, and the
                // cast throws InvalidCastException for a type that is not an IStarter; both reach
                // the catch below and give exit code 2.
                var starter = (IStarter)Activator.CreateInstance(Type.GetType(starterTypeName, true));
                // The initialization callback only returns true, and null is passed as the splash
                // screen.
                starter.Run(arguments, () => true, null);
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Start failed: " + exception.Message);
                // Walks the whole chain of inner exceptions. For example, when a starter's
                // constructor throws, Activator.CreateInstance wraps that exception in a
                // TargetInvocationException, and the constructor's own message shows on the next
                // line.
                for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
                {
                    Console.Error.WriteLine("  caused by: " + inner.Message);
                }
                return 2;
            }
        }

        private static void PrintSwitches(System.IO.TextWriter writer)
        {
            writer.WriteLine("Usage: Starter.exe [PROJECT | -project=PROJECT] [switches]");
            writer.WriteLine("  -project=PATH            open the project (its folder or its starter file)");
            writer.WriteLine("  -lang=LANGUAGE           start language, e.g. en-US");
            writer.WriteLine("  -bootstrapper=TYPE       run the IStarter TYPE (assembly-qualified name) instead of the default");
            writer.WriteLine("  -applicationId=ID        application id");
            writer.WriteLine("  -nosplashscreen          start without splash screen");
            writer.WriteLine("  -factoryReset            reset the settings to their factory values");
            writer.WriteLine("  -telemetryUserConsent=X  telemetry consent");
            writer.WriteLine("  -help                    print these switches");
        }
    }
}
