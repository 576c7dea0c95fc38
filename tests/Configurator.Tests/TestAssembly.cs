using Xunit;

// Unlimited worker threads: xunit then installs no synchronization context of its own, so continuations that the
// code under test posts to the captured context (TaskExtensions.Continue) run on the pool instead of waiting for a
// worker thread that a test holds while it waits for them.
[assembly: CollectionBehavior(MaxParallelThreads = -1)]
