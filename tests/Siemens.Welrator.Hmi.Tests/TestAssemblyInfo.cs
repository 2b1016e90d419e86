using Xunit;

// The program's statics (PlatformEnvironment's lazy paths, the icon resources, the FTML name table)
// are made for one start on one thread at a time, as the program uses them: the tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
