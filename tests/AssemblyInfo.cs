using Xunit;

// Windows Forms and the stand-ins' state folder are shared by the whole process: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
