// The host main thread, the MCP registry and the pipe endpoint are process-wide: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
