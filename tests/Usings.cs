using Xunit;

// The tests share the engine stand-in's static state and the scripts' singletons, so they run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
