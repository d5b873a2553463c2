using Xunit;

// The engine and the game keep static state: tests run one at a time, each from Engine.Reset().
[assembly: CollectionBehavior(DisableTestParallelization = true)]
