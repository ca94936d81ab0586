// The engine stand-in keeps one process's state in statics, as the engine does: tests run one at a time.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
