using Xunit;

// The code under test keeps its settings, SQLite pool and caches in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
