/*
 * Wraps prerequisite entries read from XML, decides whether each one should run, then runs its
 * file and interprets the exit code. FromXmlNodes builds one node per XML element, and ToBaseArray
 * passes them on typed as the base class; both return an empty array rather than null. IsReady
 * takes one of two paths depending on whether a redistributable version is set, and it returns
 * false on any exception. TryExecute runs the resolved file through ProcessRunner, logs the
 * outcome and maps the exit code to a result, with some codes also setting FoundUpdateDef.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class FileNode : PrerequisiteCheck
{
    [NonSerialized]
    internal string SourcePath;

    public FileNode (System.Xml.XmlNode Node) : base(Node)
	{
	}

    public static FileNode[] FromXmlNodes(System.Xml.XmlNodeList Nodes)
    {
        if ((Nodes != null) && (Nodes.Count > 0))
        {
            List<FileNode> newItems = new List<FileNode>();
            for (int i = 0; i < Nodes.Count; i++)
            {
                newItems.Add(new FileNode(Nodes[i]));
            }
            return newItems.ToArray();
        }
        return new FileNode[] { }; 
    }

    public static PrerequisiteCheck[] ToBaseArray(FileNode[] NewItems)
    {
        if (NewItems != null)
        {
            List<PrerequisiteCheck> baseItems = new List<PrerequisiteCheck>(NewItems.Length);
            for (int i = 0; i < NewItems.Length; i++)
            {
                // ResolveFilePath on FileNode returns the same instance, so each entry is the
                // original object typed as the base class.
                baseItems.Add(NewItems[i].ResolveFilePath());
            }
            return baseItems.ToArray();
        }
        return new PrerequisiteCheck[] { };
    }

    /// <summary>
    /// These members are declared with new rather than override, so a call through a
    /// PrerequisiteCheck reference runs the base version. For that reason IsReady and TryExecute
    /// call base.ResolveFilePath to get the path.
    /// </summary>
    public new PrerequisiteCheck ResolveFilePath()
    {
        return this;
    }

    public new UserAccount Node()
    {
        // IsEnabled selects the admin account when true; the same flag is also passed to the
        // runner in TryExecute.
        return (!this.IsEnabled()) ? UserAccount.CreateUser() : UserAccount.CreateAdmin();
    }

    public new bool IsReady()
    {
        try
        {
            if (this.RedistVersion() == UtilityCommon.eVCRedistVersion.None)
            {
                if (!this.IsPathMatch() || this.InstalledVersion() == null || this.MinimumVersion() == null)
                {
                    return false;
                }
                // The method returns false when the minimum is lower than the installed version,
                // for example a minimum of 1.0 against an installed 2.0. Equal versions go on to
                // the VersionUtil check.
                if (this.MinimumVersion().CompareTo(this.InstalledVersion()) < 0)
                {
                    return false;
                }
                if (VersionUtil.IsComponentInstalled(this.InstalledVersion()))
                {
                    return false;
                }
                return true;
            }
            // With a redistributable version set, the method returns false if the redist is
            // reported present for that version and minimum. Otherwise both file names and the
            // resolved path must be non-empty.
            if (VersionUtil.IsRedistPresent(this.RedistVersion(), this.MinimumVersion()))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.FileName()) || string.IsNullOrEmpty(this.SecondaryFileName()) || string.IsNullOrEmpty(base.ResolveFilePath()))
            {
                return false;
            }
            return true;
        }
        catch
        {
        }
        // Any exception thrown by the checks lands here and yields false.
        return false;
    }

    public new bool IsEmpty()
    {
        // This forwards to the base IsReady, not to the IsReady declared above.
        return base.IsReady();
    }

    public bool TryRun(ref bool FoundUpdateDef)
    {
        return this.TryExecute("", ref FoundUpdateDef);
    }

    public bool TryExecute(string InitialTabs, ref bool FoundUpdateDef)
    {
        if (InitialTabs == null)
        {
            InitialTabs = "";
        }
        // The record is created before the try, so the exit-code checks below still run on an
        // empty record if the runner throws.
        StatusRecord state = new StatusRecord();
        try
        {
            ProcessRunner runner = new ProcessRunner();
            state = runner.Run(base.ResolveFilePath(), this.SecondaryFileName(), this.IsEnabled(), this.ServicePackLevel(), "");
            if (state.OptionalValue().HasValue)
            {
                int exitCode = state.OptionalValue().Value;
                // Only this one exit code is logged with its message; other codes are not logged
                // here.
                if (exitCode == 32600)
                {
                    ConfigNode.LogAtLevelA(string.Format(Localizer.GetString("", 1), InitialTabs + ConfigNode.SecondKey, exitCode, ConfigStrings.GetMessage((ErrorCode2)exitCode)));
                }
            }
            TimeSpan? elapsed = runner.Elapsed;
            if (elapsed.HasValue)
            {
                ConfigNode.LogAtLevelA(string.Format(Localizer.GetString("", 1), InitialTabs + ConfigNode.SecondKey, runner.Elapsed.Value.TotalSeconds.ToString(Localizer.GetString("", 1))));
            }
        }
        catch (Exception e)
        {
            ConfigNode.LogAtLevelH(InitialTabs + ConfigNode.SecondKey + e.Message);
            ConfigNode.LogAtLevelH(InitialTabs + ConfigNode.SecondKey + ExceptionFormatter.Describe(e, Localizer.GetString("", 1)));
        }
        // When IsValueSet is false, the exit code is ignored and the run counts as success, even
        // after an exception.
        if (!this.IsValueSet())
        {
            return true;
        }
        int? result = state.OptionalValue();
        if (!result.HasValue)
        {
            return false;
        }
        // A zero exit code is success, while a missing code has already returned failure.
        if (result.GetValueOrDefault() == 0)
        {
            return true;
        }
        // Codes in RegistryPathList count as plain success, and codes in ExpectedValues also set
        // FoundUpdateDef. RegistryPathList is checked first, so a code in both lists leaves the
        // flag unchanged.
        if (this.RegistryPathList().Contains(state.OptionalValue()))
        {
            return true;
        }
        if (this.ExpectedValues().Contains(state.OptionalValue()))
        {
            FoundUpdateDef = true;
            return true;
        }
        return false;
    }
}
