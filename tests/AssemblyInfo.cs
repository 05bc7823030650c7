// The engine stand-in and the project keep their scene and registries in statics: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
