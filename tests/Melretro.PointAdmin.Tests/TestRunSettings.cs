using Xunit;

// The windowed tests drive Windows Forms (under Mono) and share the tools' static state
// (CoreGlobals, BaseMainForm.AppSettings): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
