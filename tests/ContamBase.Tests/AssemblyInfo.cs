using Xunit;

// The project's message passer is shared by every reader, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
