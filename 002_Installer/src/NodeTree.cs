/*
 * Part of a class that holds shared static state (a sorted list, read-only key strings, one
 * current instance) alongside per-object handlers and a display name; its only method swaps the
 * shared instance.
 */
using System;
using System.Collections;

public partial class NodeTree : IStateMachine
{
    /// <summary>
    /// Static, so one list is shared by every NodeTree; SortedList keeps entries ordered by key.
    /// </summary>
    private static SortedList entries;
    private readonly ItemHandler[] handlers;
    private static readonly string defaultKey;
    private static readonly string keyPathPrimary;
    private static readonly string lookupE;
    private static readonly string lookupF;
    private static readonly string lookupG;
    private static readonly string colorKey;
    private static readonly string fontKey;
    private static readonly string limitKey;
    private static readonly string lookupK;
    private static readonly string labelKey;
    private static readonly string lookupP;
    private static readonly string lookupQ;
    private static readonly string keyPathTertiary;
    private static NodeTree instance;
    public static bool Enabled;
    private static readonly int firstKnownVersion;
    private static NodeTree.CacheOptions changedHandler;
    [NonSerialized]
    internal string displayName;

    /// <summary>
    /// Replaces the single shared instance for all callers; passing null clears it.
    /// </summary>
    private static void SetCurrent(NodeTree value)
    {
        instance = value;
    }
}
