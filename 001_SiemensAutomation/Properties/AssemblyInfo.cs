// The program's start and the tests use the internal members of the start (CommandLineArguments).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Starter")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Siemens.Automation.Basics.Tests")]
