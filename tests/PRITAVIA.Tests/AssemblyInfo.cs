using Xunit;

// The SDK and its native stand-in keep process-wide state: the binding's tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
