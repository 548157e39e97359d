// The engine stand-in keeps one scene in static state, as the engine does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
