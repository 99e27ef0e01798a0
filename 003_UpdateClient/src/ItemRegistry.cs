/*
 * Keeps a process-wide list of registered program names and answers membership queries against it.
 * Callers build a TaskItem with a title and kind and pass it to ItemRegistry.Process, which adds,
 * removes or looks up the title in one shared static list. A query writes its answer back into the
 * same TaskItem through SetActive, so the caller reads IsActive afterwards.
 */
using System;
using System.Collections;

public class TaskItem
{
    string name;
    ItemKind3 type;
    /// <summary>
    /// Backs IsActive; starts false and changes only through SetActive.
    /// </summary>
    bool nextdeal;

    [NonSerialized]
    internal string Notes;

    /// <summary>
    /// 程序名称
    /// </summary>
    public string Title
    {
        get { return name; }
        private set { name = value; }
    }

    /// <summary>
    /// 程序更新类型
    /// </summary>
    public ItemKind3 Kind
    {
        get { return type; }
        private set { type = value; }
    }

    public bool IsActive
    {
        get { return nextdeal; }
    }

    internal void SetActive(bool value)
    {
        nextdeal = value;
    }

    public TaskItem()
        : base()
    {
        Title = null;
        Kind = ItemKind3.Normal;
        SetActive(false);
    }

    public TaskItem(string name, ItemKind3 type)
        : base()
    {
        Title = name;
        Kind = type;
        SetActive(false);
    }
}

public static class ItemRegistry
{
    /// <summary>
    /// Holds each distinct non-empty title once; 50 is only the starting capacity.
    /// </summary>
    static ArrayList programs;

    static ItemRegistry()
    {
        programs = new ArrayList(50);
    }

    /// <summary>
    /// Kinds other than Register, Unregister and Query, such as Normal, are ignored; sender is not
    /// read.
    /// </summary>
    public static void Process(object sender, TaskItem e)
    {
        if (e == null)
            return;
        if (e.Kind == ItemKind3.Register)
            AddUpdateProgram(e.Title);
        else if (e.Kind == ItemKind3.Unregister)
            RemoveUpdateProgram(e.Title);
        else if (e.Kind == ItemKind3.Query)
            e.SetActive(StartUpdateProgram(e.Title));
    }

    private static void AddUpdateProgram(string name)
    {
        if (programs == null)
            return;
        if (string.IsNullOrEmpty(name))
            return;
        // ArrayList.Contains uses string equality, so matching is exact and case-sensitive.
        if (programs.Contains(name))
            return;
        programs.Add(name);
    }

    private static void RemoveUpdateProgram(string name)
    {
        if (programs == null)
            return;
        if (string.IsNullOrEmpty(name))
            return;
        if (!programs.Contains(name))
            return;
        programs.Remove(name);
    }

    /// <summary>
    /// For example, after Register "A", a Query "A" yields true; after Unregister "A", it yields
    /// false.
    /// </summary>
    private static bool StartUpdateProgram(string name)
    {
        if (programs == null)
            return false;
        if (string.IsNullOrEmpty(name))
            return false;
        if (programs.Contains(name))
            return true;

        return false;
    }
}
