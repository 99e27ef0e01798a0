public enum ExecutionResult
{
    None = 0,
    Default = 1,
    c = 2,
    d = 3,
    e = 4,
    f = 5,
    g = 6,
    h = 7,
    Skipped = 8,
    Aborted = c,
    Failed = d,
    Cancelled = e,
    Partial = f,
    Warning = g,
    Succeeded = h,
    Success = h,
}
