/*
 * Turns one XML setting node into an environment variable change for the user or machine scope,
 * and checks, applies and removes that change. ReportDebug (reached through Install) must run
 * first: it fills expandedValue, searchValue and target, which Node, HasUpdate and IsNodeMissing
 * all read. Under ModuleKind.Custom the variable is treated as one whole value. Under
 * ModuleKind.Windows it is treated as a list of entries: a matching entry is found with a
 * case-insensitive substring search for searchValue, then added, replaced or removed. Failures are
 * mostly caught and reported through PatchNode, not thrown to the caller.
 */
using System;
using System.Text;
using System.Xml;

public class EnvironmentSetting : XmlSettingNode
{
    /// <summary>
    /// Set only by ReportDebug, from its argument, and passed to PathTokens.ExpandTokens. It is
    /// separate from base.Name(), which every method here uses as the variable's name.
    /// </summary>
    private string name;
    /// <summary>
    /// Expanded base.Content. In the list case it finds the entry to replace or remove by
    /// substring, so it should be specific enough to match only that entry.
    /// </summary>
    private string searchValue;
    /// <summary>
    /// Expanded base.Description(): the value written, and in the Windows case also the text that
    /// Node looks for.
    /// </summary>
    private string expandedValue;
    /// <summary>
    /// Stays at its default until ReportDebug runs. CheckState refuses the Process target, so an
    /// unknown owner can never be written.
    /// </summary>
    private EnvironmentVariableTarget target;
    [NonSerialized]
    internal string cacheKey;

    public EnvironmentSetting(XmlNode node) : base(node)
    {
        // The name is empty until Install supplies one, so CheckState(true) fails on a setting
        // that was never prepared.
        SetName(null);
    }

    public XmlSettingNode GetBase()
    {
        return this;
    }

    /// <summary>
    /// Install only prepares state; the variable is written later, by HasUpdate.
    /// </summary>
    public override bool Install(string path) { return ReportDebug(path); }

    public static EnvironmentSetting[] FromNodes(XmlNodeList nodes)
    {
        // A null or empty node list gives an empty array, never null, so callers can loop over the
        // result without checks.
        EnvironmentSetting[] result = new EnvironmentSetting[0];
        if (nodes == null)
            return result;
        if (nodes.Count <= 0)
        {
            return result;
        }
        result = new EnvironmentSetting[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            result[i] = new EnvironmentSetting(nodes[i]);
        }
        return result;
    }

    public static XmlSettingNode[] ToBaseArray(EnvironmentSetting[] settings)
    {
        int count = 0;
        XmlSettingNode[] result;
        if (settings == null)
        {
            result = new XmlSettingNode[0];
        }
        else
        {
            // count changes only here, so a null input leaves it at 0 and the loop below is
            // skipped.
            result = new XmlSettingNode[count = settings.Length];
        }
        for (int i = 0; i < count; i++)
        {
            result[i] = settings[i].GetBase();
        }
        return result;
    }

    public new string Name()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Fills all three working fields and reports false if any step failed. It does not stop early:
    /// one failed expansion still leaves the other fields and target set.
    /// </summary>
    public bool ReportDebug(string value)
    {
        SetName(value);
        bool result = true;

        try
        {
            expandedValue = PathTokens.ExpandTokens(base.Description(), Name());

            // For Custom, the trailing text is appended only when the value splits into more than
            // one entry. For Windows it is always appended, so the value can later be joined onto
            // an existing list.
            if (base.Module == ModuleKind.Custom)
            {
                if (HasMultipleEntries(expandedValue) && !expandedValue.EndsWith(Logger.Decode("", 6)))
                {
                    expandedValue += Logger.Decode("", 6);
                }
            }
            else if (base.Module == ModuleKind.Windows)
            {
                if (!expandedValue.EndsWith(Logger.Decode("", 6)))
                {
                    expandedValue += Logger.Decode("", 6);
                }
            }
        }
        catch
        {
            result = false;
        }

        try
        {
            searchValue = PathTokens.ExpandTokens(base.Content, Name());
        }
        catch
        {
            result = false;
        }

        // OwnerKind.User maps to the user scope and OwnerKind.System to the machine scope. Any
        // other owner leaves target at Process and makes the result false.
        switch (base.Owner)
        {
            case OwnerKind.User:
                target = EnvironmentVariableTarget.User;
                break;
            case OwnerKind.System:
                target = EnvironmentVariableTarget.Machine;
                break;
            default:
                target = EnvironmentVariableTarget.Process;
                result = false;
                break;
        }

        return result;
    }

    /// <summary>
    /// Rates the current state of the variable. First means the check threw, Second means absent or
    /// not matching, Third means a Custom value exists but differs, and Fourth means it already
    /// matches.
    /// </summary>
    public new Weight Node()
    {
        try
        {
            if (base.Module == ModuleKind.Custom)
            {
                string current = Environment.GetEnvironmentVariable(base.Name(), target);

                if (string.IsNullOrEmpty(current))
                {
                    return Weight.Second;
                }

                // The third argument true makes the comparison ignore case, so "C:\Tools" matches
                // "c:\tools".
                if (string.Compare(current, expandedValue, true) == 0)
                {
                    return Weight.Fourth;
                }

                return Weight.Third;
            }

            if (base.Module == ModuleKind.Windows)
            {
                string current = Environment.GetEnvironmentVariable(base.Name(), target);

                // An empty Windows variable falls through to the final Second, the same result as
                // a list that lacks the value.
                if (!string.IsNullOrEmpty(current))
                {
                    if (current.IndexOf(expandedValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return Weight.Fourth;
                    }

                    return Weight.Second;
                }
            }
        }
        catch
        {
            return Weight.First;
        }

        return Weight.Second;
    }

    /// <summary>
    /// Gives the account context for the change. The user-scope account is chosen only for
    /// OwnerKind.User, and the admin account is used for every other owner.
    /// </summary>
    public new AccountInfo Description()
    {
        AccountInfo account = AccountInfo.ForAdmin();

        if (base.Owner == OwnerKind.User)
        {
            return AccountInfo.ForUser();
        }

        return account;
    }

    private static bool HasMultipleEntries(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        // A null result from the split counts as a single entry.
        string[] entries = SemicolonList.SplitBySemicolon(value);
        if (entries == null)
        {
            return false;
        }

        return entries.Length > 1;
    }

    /// <summary>
    /// Applies the setting and returns true only when EnvironmentStore.SyncVariable returned
    /// nonzero. Errors collected by SyncVariable are reported as a warning when nothing was
    /// written.
    /// </summary>
    public new bool HasUpdate()
    {
        bool result = false;
        string addedNote = Logger.Decode("", 18);
        string replacedNote = Logger.Decode("", 18);
        string detail = "";
        StringBuilder errors = new StringBuilder();

        try
        {
            // Throws if Install was never run or did not succeed. The catch below turns that into
            // a warning and a false result.
            CheckState(true);

            if (base.Module == ModuleKind.Custom)
            {
                if (EnvironmentStore.SyncVariable(base.Name(), expandedValue, target, errors) != 0)
                {
                    detail = Logger.Decode("", 18);
                    if (State == UpdateStatus.Newer || State == UpdateStatus.Outdated)
                    {
                        detail = Logger.Decode("", 18);
                    }

                    PatchNode.ReportFailure(string.Format(Logger.Decode("", 18), PatchNode.InfoPrefix, target.ToString(), base.Name(), expandedValue, detail));
                    result = true;
                }
            }
            else if (base.Module == ModuleKind.Windows)
            {
                string current = null;
                try
                {
                    // A missing variable makes Trim throw on null. The empty catch leaves current
                    // null, so it is handled as an absent variable.
                    current = Environment.GetEnvironmentVariable(base.Name(), target).Trim();
                }
                catch
                {
                }

                if (string.IsNullOrEmpty(current))
                {
                    if (EnvironmentStore.SyncVariable(base.Name(), expandedValue, target, errors) != 0)
                    {
                        detail = addedNote;
                        result = true;
                    }
                }
                else if (current.IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    if (!current.EndsWith(Logger.Decode("", 18)))
                    {
                        current += Logger.Decode("", 18);
                    }

                    string combined = current + expandedValue;
                    if (EnvironmentStore.SyncVariable(base.Name(), combined, target, errors) != 0)
                    {
                        detail = addedNote;
                        result = true;
                    }
                }
                else
                {
                    string[] separators = new string[] { Logger.Decode("", 18) };
                    string[] entries = current.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    bool replaced = false;

                    // Only the first matching entry is replaced. For entries "X" and "C:\Old\bin"
                    // with searchValue "Old", the second becomes expandedValue and later
                    // duplicates stay as they are.
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            entries[i] = expandedValue;
                            replaced = true;
                            break;
                        }
                    }

                    // If the whole string matched but no single entry did, nothing is written and
                    // result stays false.
                    if (replaced)
                    {
                        string joined = string.Join(Logger.Decode("", 18), entries);
                        if (EnvironmentStore.SyncVariable(base.Name(), joined, target, errors) != 0)
                        {
                            detail = replacedNote;
                            result = true;
                        }
                    }
                }

                PatchNode.ReportFailure(string.Format(Logger.Decode("", 18), PatchNode.InfoPrefix, target.ToString(), base.Name(), detail));
            }

            if (!result)
            {
                PatchNode.ReportWarning(PatchNode.ErrorPrefix + Logger.Decode("", 18) + errors.ToString());
            }
        }
        catch (Exception ex)
        {
            PatchNode.ReportWarning(string.Format(Logger.Decode("", 18), PatchNode.InfoPrefix, target.ToString(), base.Name(), ex.Message));
        }

        return result;
    }

    /// <summary>
    /// Removes the setting and returns true when the variable is gone or holds nothing to remove.
    /// Any failure is thrown inside the try and then logged as two warnings.
    /// </summary>
    public new bool IsNodeMissing()
    {
        bool result = false;
        StringBuilder errors = new StringBuilder();
        string failure = "";

        try
        {
            if (base.Module == ModuleKind.Custom)
            {
                if (EnvironmentStore.SyncVariable(base.Name(), null, target, errors) != 0)
                {
                    result = true;
                }
                else
                {
                    failure = errors.ToString();
                }
            }
            else if (base.Module == ModuleKind.Windows)
            {
                string current = Environment.GetEnvironmentVariable(base.Name(), target);

                // A variable that is missing, or that has no entry containing searchValue, counts
                // as already removed.
                if (string.IsNullOrEmpty(current))
                {
                    result = true;
                }
                else if (current.IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    result = true;
                }
                else
                {
                    string[] separators = new string[] { Logger.Decode("", 12) };
                    string[] entries = current.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    bool removed = false;

                    // Unlike HasUpdate, this loop does not stop at the first match: every matching
                    // entry is cleared. string.Join then treats the null slots as empty strings.
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            entries[i] = null;
                            removed = true;
                        }
                    }

                    if (removed)
                    {
                        string remaining = string.Join(Logger.Decode("", 12), entries);
                        if (remaining.Contains(Logger.Decode("", 12)))
                        {
                            remaining = remaining.Replace(Logger.Decode("", 12), Logger.Decode("", 12));
                        }

                        if (EnvironmentStore.SyncVariable(base.Name(), remaining, target, null) != 0)
                        {
                            result = true;
                        }
                        else
                        {
                            failure = errors.ToString();
                        }
                    }
                }
            }

            // Throwing here sends every failure through the one catch block, so the warning output
            // is the same for every failure.
            if (!result)
            {
                throw new Exception(failure);
            }
        }
        catch (Exception ex)
        {
            result = false;
            PatchNode.ReportWarning(PatchNode.InfoPrefix + Logger.Decode("", 12) + base.Name());
            PatchNode.ReportWarning(PatchNode.ErrorPrefix + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Validates before a write. base.TryWrite must succeed in every case, and strict mode also
    /// requires that ReportDebug produced a name, both values and a user or machine target.
    /// </summary>
    public void CheckState(bool strict)
    {
        StringBuilder errors = new StringBuilder();

        if (!base.TryWrite(errors, null))
        {
            throw new Exception(errors.ToString());
        }

        if (!strict)
        {
            return;
        }

        if (string.IsNullOrEmpty(Name()))
        {
            throw new Exception(Logger.Decode("", 11) + base.Name() + Logger.Decode("", 11));
        }

        if (string.IsNullOrEmpty(expandedValue))
        {
            throw new Exception(Logger.Decode("", 11) + base.Name() + Logger.Decode("", 11));
        }

        if (target == EnvironmentVariableTarget.Process)
        {
            throw new Exception(Logger.Decode("", 11) + base.Name() + Logger.Decode("", 11));
        }

        if (string.IsNullOrEmpty(searchValue))
        {
            throw new Exception(Logger.Decode("", 11) + base.Name() + Logger.Decode("", 11));
        }
    }
}
