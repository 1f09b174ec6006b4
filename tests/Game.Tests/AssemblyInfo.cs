using Xunit;

// The tests share the engine stand-in's static world: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
