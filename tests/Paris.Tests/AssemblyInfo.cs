using Xunit;

// The game and its engine keep their state in singletons: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
