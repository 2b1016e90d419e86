using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Bootstrapper;
using Siemens.Automation.Basics.SplashScreen;

namespace Siemens.Starter
{
    /// <summary>
    /// The default start: the root working context of the application (its DlcManager reads the DLC
    /// registry Meta/DlcManager/*.xml of the install tree), with -project the project's contexts
    /// (Project, then Persistence); each context auto-loads its DLCs. Prints one line per context with
    /// the DLCs it loaded, then closes the contexts.
    /// </summary>
    public sealed class DefaultStarter : IStarter
    {
        /// <summary>
        /// Runs the start described above.
        /// </summary>
        public void Run(CommandLineArguments commandLineArguments, InitializationCompletedCallback OnInitializationCompleted, ISplashScreen splashScreen)
        {
            AssemblyHelper.InitializeAssemblyResolver();

            var contexts = new List<IWorkingContext>();
            // As ThreadFactory.WorkingContextInstaller installs the root context of a thread.
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            contexts.Add(root);
            try
            {
                root.AutoLoadDlcs();
                if (commandLineArguments.IsOpenProjectDefined)
                {
                    IStarterFileInfo project = StarterFileInfo.FromExistingPath(commandLineArguments.OpenProject, true);
                    Console.WriteLine("Project '{0}' in {1}", project.ProjectName, project.ProjectPath);
                    var projectContext = new WorkingContext(root, WorkingContextEnvironment.Project, null);
                    contexts.Add(projectContext);
                    projectContext.AutoLoadDlcs();
                    var persistenceContext = new WorkingContext(projectContext, WorkingContextEnvironment.Persistence, null);
                    contexts.Add(persistenceContext);
                    persistenceContext.AutoLoadDlcs();
                }

                OnInitializationCompleted?.Invoke();

                foreach (IWorkingContext context in contexts)
                {
                    Console.WriteLine("{0} context: {1}", context.WorkingContextEnvironment, DescribeLoadedDlcs(context));
                }
            }
            finally
            {
                // Children first; each context raises its Closing and Closed events.
                for (int i = contexts.Count - 1; i >= 0; --i)
                {
                    IWorkingContext context = contexts[i];
                    WorkingContextEnvironment environment = context.WorkingContextEnvironment;
                    context.WorkingContextClosedEvent += (sender, e) => Console.WriteLine("{0} context closed", environment);
                    context.Close();
                }
            }
        }

        private static string DescribeLoadedDlcs(IWorkingContext context)
        {
            // The DLCs cached by the context's DlcManager; global singletons live in the root's.
            var container = (IDlcContainer)context.DlcManager;
            IEnumerable<DlcInfo> dlcs = container.WorkingContextSingletons.Concat(container.NonSingletons);
            if (context.ParentWorkingContext == null)
            {
                dlcs = container.GlobalSingletons.Concat(dlcs);
            }
            List<string> lines = dlcs.Select(dlc => dlc.ServiceId + " (" + dlc.Type.FullName + ")").ToList();
            return lines.Count == 0 ? "no DLCs" : string.Join(", ", lines);
        }
    }
}
