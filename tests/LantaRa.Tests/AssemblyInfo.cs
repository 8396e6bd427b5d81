using Xunit;

// The engine stand-in's world is static: the game's tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
