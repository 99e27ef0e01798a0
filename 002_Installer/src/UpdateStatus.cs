/// <summary>
/// The states that CompareWith assigns and that Apply switches on.
/// </summary>
public enum UpdateStatus
{
    Added = 0,
    Newer = 1,
    Outdated = 2,
    Same = 3,
    Patch = 4,
    Unknown = 5,
    Deleted = 6
}
