// The game keeps its managers and the engine stand-in its scene in static state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
