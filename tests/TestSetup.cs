using Xunit;

// The tests share the product's data folder (/usr/share/BriveDor under Mono), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
