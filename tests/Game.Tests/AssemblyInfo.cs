using Xunit;

// The engine stand-in's objects, scenes and clock are global, as the engine's are.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
