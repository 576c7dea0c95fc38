using Xunit;

// One test at a time: the device pages share static state, and continuations the code under test posts to the
// captured context (TaskExtensions.Continue) need a free xunit worker thread while a test waits for them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
