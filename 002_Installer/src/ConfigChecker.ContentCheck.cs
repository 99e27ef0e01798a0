/*
 * Validates an installer package configuration and reports every problem it finds. RenderContent
 * appends one line per failed check to the supplied StringBuilder, each prefixed with strKey, and
 * returns false if any check failed. It first checks the settings text and the top-level fields:
 * name, source, nodes, flag, release date, interval and version. It then hands each group of child
 * XML nodes to its item type's TryWriteItems method. Most checks keep running after a failure, so
 * one call can collect many errors.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml;

public partial class ConfigChecker : BaseConfigNode
{
    /// <summary>
    /// Returns true only if no check cleared f. Most failures set f to false and carry on, so one
    /// call can log several problems.
    /// </summary>
    public override bool RenderContent(StringBuilder strLogger, string strKey)
    {
        string strValue;
        ArrayList items;
        bool f = true;
        int decodeKey = 1;

        // Null arguments are replaced so the appends below never throw. A logger created here is
        // local, so its messages are lost when the method returns.
        if (strLogger == null)
        {
            strLogger = new StringBuilder();
        }
        if (strKey == null)
        {
            strKey = "";
        }

        try
        {
            // Without settings text the remaining checks cannot read their values, so this is the
            // only check that both fails and returns at once.
            if (this.SettingsText() == null)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                return f = false;
            }

            // A missing package name fails but does not stop the method, so the flag test below
            // can still return early with f already false.
            if (string.IsNullOrEmpty(this.PackageName()))
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            // When this.IsFlagSet() is true, validation stops here, after only the settings and
            // package name checks.
            if (this.IsFlagSet())
            {
                return f;
            }

            if (string.IsNullOrEmpty(this.DisplayName()))
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            // A source passes if SourcePath is set, or else if both SourceName and SourceFolder
            // are set. Otherwise it fails.
            if (string.IsNullOrEmpty(this.SourcePath()))
            {
                if (string.IsNullOrEmpty(this.SourceName()) || string.IsNullOrEmpty(base.SourceFolder()))
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                    f = false;
                }
            }

            if (base.InstallNode() == null)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            if (base.TargetNode() == null)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            if (base.SourceFolder() == null)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            if (base.OptionsNode() == null)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            // The flag value must be present and accepted by bool.Parse, which takes "true" or
            // "false" in any case with surrounding whitespace. A value such as "1" throws and is
            // logged.
            strValue = BaseConfigNode.ExtractValue(this.SettingsText(), BaseConfigNode.FlagKey, null);
            if (string.IsNullOrEmpty(strValue))
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }
            else
            {
                try
                {
                    bool.Parse(strValue);
                }
                catch
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                    f = false;
                }
            }

            if (string.IsNullOrEmpty(this.ReleaseDate()))
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            // An empty or badly formatted release date makes ParseExact throw. The catch then logs
            // the exception text, so an empty date produces two lines.
            try
            {
                DateTime date = DateTime.ParseExact(this.ReleaseDate(), BaseConfigNode.DateFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
                if (date == DateTime.MinValue || date == DateTime.MaxValue)
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                    f = false;
                }
                // A release date later than the local clock fails. A date equal to MinValue or
                // MaxValue also fails.
                if (date > DateTime.Now)
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                    f = false;
                }
            }
            catch (Exception ex)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey) + ex.Message);
                f = false;
            }

            // The raw value only proves that the interval exists. Its range is judged on
            // IntervalValue(). For example, 0 fails, -3 fails, 5 fails because it is below 10, and
            // 10 passes.
            strValue = BaseConfigNode.ExtractValue(this.SettingsText(), BaseConfigNode.IntervalKey, null);
            if (string.IsNullOrEmpty(strValue))
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }
            else if (this.IntervalValue() == 0)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }
            else if (this.IntervalValue() > 0)
            {
                if (this.IntervalValue() < 10)
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                    f = false;
                }
            }
            else if (this.IntervalValue() < 0)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }

            if (base.IsFlagSet())
            {
                // A missing version is logged without clearing f.
                if (string.IsNullOrEmpty(this.VersionText()))
                {
                    strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                }
                else
                {
                    string strInstalled = base.InstalledVersion();
                    // The versions are compared case-sensitively, and the check is skipped when
                    // nothing is installed. For example, installed "1.0" against "1.0.0" counts as
                    // a mismatch and fails.
                    if (!string.IsNullOrEmpty(strInstalled) && string.Compare(strInstalled, this.VersionText(), false) != 0)
                    {
                        strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                        f = false;
                    }
                }
            }

            // Each node group gets a fresh list, which is passed to every TryWriteItems call
            // within that group. Entries of one group share the list, but different groups do not.
            items = new ArrayList();
            if (base.ConfigEntries() == null || base.ConfigEntries().Count == 0)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }
            else
            {
                foreach (XmlNode node in base.ConfigEntries())
                {
                    // Every entry is validated even after one fails, so all entry errors are
                    // logged.
                    if (!new ConfigEntry(node).TryWriteItems(strLogger, strKey, items))
                    {
                        f = false;
                    }
                }

                string strName = Logger.Decode("", decodeKey);
                string strSetting = this.ReadSetting(strName, null);
                if (!string.IsNullOrEmpty(strSetting))
                {
                    // The setting is lowercased, so the two Contains checks match regardless of
                    // case.
                    strSetting = strSetting.ToLower();
                    if (strSetting.Contains(Logger.Decode("", decodeKey)) || strSetting.Contains(Logger.Decode("", decodeKey)))
                    {
                        // strSetting is a format argument. AppendFormat adds no newline, so
                        // AppendLine ends the line.
                        strLogger.AppendFormat(strKey + Logger.Decode("", decodeKey), strSetting);
                        strLogger.AppendLine();
                        f = false;
                    }
                }
            }

            items = new ArrayList();
            // Settings, registry, shortcut, sync and update nodes are optional. An empty group
            // logs nothing, unlike config entries and manifest nodes, which must be present.
            foreach (XmlNode node in base.SettingNodes())
            {
                if (!new XmlSettingNode(node).TryWriteItems(strLogger, strKey, items))
                {
                    f = false;
                }
            }

            items = new ArrayList();
            foreach (XmlNode node in base.RegistryNodes())
            {
                if (!new RegistryItem(node).TryWriteItems(strLogger, strKey, items))
                {
                    f = false;
                }
            }

            items = new ArrayList();
            foreach (XmlNode node in base.ShortcutNodes())
            {
                if (!new ShortcutEntry(node).TryWriteItems(strLogger, strKey, items))
                {
                    f = false;
                }
            }

            items = new ArrayList();
            foreach (XmlNode node in base.SyncNodes())
            {
                if (!new SyncItem(node).TryWriteItems(strLogger, strKey, items))
                {
                    f = false;
                }
            }

            items = new ArrayList();
            foreach (XmlNode node in base.UpdateNodes())
            {
                if (!new UpdateItem(node).TryWriteItems(strLogger, strKey, items))
                {
                    f = false;
                }
            }

            items = new ArrayList();
            // At least one manifest node is required. Each node is then checked by ManifestItem.
            if (base.ManifestNodes() == null || base.ManifestNodes().Count == 0)
            {
                strLogger.AppendLine(strKey + Logger.Decode("", decodeKey));
                f = false;
            }
            else
            {
                foreach (XmlNode node in base.ManifestNodes())
                {
                    if (!new ManifestItem(node).TryWriteItems(strLogger, strKey, items))
                    {
                        f = false;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception not handled above is logged with its message after the prefix, and the
            // result becomes false.
            strLogger.AppendLine(strKey + "  " + e.Message);
            f = false;
        }
        return f;
    }
}
