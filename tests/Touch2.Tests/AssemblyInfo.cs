using Xunit;

// The runtime keeps static state (GUI's pages and bitmaps, the units' static events) and its
// modules run on timers: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
