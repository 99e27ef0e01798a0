public enum ExportResult
{
    Cancelled = 0,
    Error = 1,
    Skipped = 2,
    UpToDate = 3,
    f = 4,
    g = 5,
    i = 6,
    k = 7,
}
