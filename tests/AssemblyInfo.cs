using Xunit;

// The tests share the engine's statics and the game's singletons, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
