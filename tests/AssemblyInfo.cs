using Xunit;

// The tests share serial ports, stand-in servers and the working directory: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
