/*
 * Works out an install folder for a ContentChecker and then applies the checker's items to it.
 * ExportDocument resolves the folder only when none is set yet. It fills it from the title,
 * expands tokens or falls back under Program Files, and then, if asking is needed, takes a
 * recorded folder, adopts via another checker, or loops over PathSettingsForm until an accepted
 * folder or a cancel. Once a folder exists, it passes it in a fixed order to the
 * EnvironmentVariableNode, CopyOperation, Element, ShortcutItem2 and AttributeRef items. It keeps
 * going past failures and returns false if any item failed.
 */
using System;
using System.IO;
using System.Windows.Forms;

public partial class ContentChecker : ConfigItem
{
    /// <summary>
    /// A_0 allows the interactive dialog, A_1 turns on per-item failure messages, A_2 is handed to
    /// TryAdopt, and A_3 set to true stops ReadSwitch from forcing the prompt; a null A_3 counts as
    /// false.
    /// </summary>
    public bool ExportDocument(bool A_0, bool A_1, ContentChecker A_2, bool? A_3)
    {
        // A folder that is already set skips the whole resolution block, so no prompt or recorded
        // lookup happens and the items run straight away.
        if (string.IsNullOrEmpty(this.InstallFolder()))
        {
            // The catch covers only folder resolution; any exception there clears the folder and
            // returns false, while exceptions from the item loops below are not caught here.
            try
            {
                if (string.IsNullOrEmpty(this.Title()))
                {
                    this.SetInstallFolder(base.Title());
                }
                else
                {
                    this.SetInstallFolder(this.Title());
                }
                string initialPath = null;
                bool askUser = false;
                // An empty folder or one containing this marker forces the prompt with an empty
                // starting path.
                if (string.IsNullOrEmpty(this.InstallFolder()) || this.InstallFolder().Contains(Localizer.b("欁൶ㄭがꡙꝛ", 11)))
                {
                    askUser = true;
                    initialPath = "";
                }
                if (!string.IsNullOrEmpty(this.InstallFolder()))
                {
                    // pathSet records whether token expansion or the marker check below already
                    // decided the folder, so the Program Files fallback is skipped.
                    bool pathSet = false;
                    if (PathTokens.ContainsTokens(this.InstallFolder()))
                    {
                        this.SetInstallFolder(PathTokens.ExpandPlaceholders(this.InstallFolder()));
                        pathSet = true;
                    }
                    else if (this.InstallFolder().Contains(Localizer.b("敮਽ⓘ", 11)))
                    {
                        this.SetInstallFolder("");
                        pathSet = true;
                    }
                    // An empty own Title means the folder was copied from base.Title() above, so
                    // it becomes Program Files combined with that base title.
                    if (!pathSet && string.IsNullOrEmpty(this.Title()))
                    {
                        this.SetInstallFolder(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), base.Title()));
                    }
                    // The dialog starts from the resolved folder, which may be empty if the marker
                    // check cleared it.
                    initialPath = this.InstallFolder();
                }
                if (base.ReadSwitch() && !A_3.GetValueOrDefault())
                {
                    askUser = true;
                }
                // A true result from IsValidPath counts as an unacceptable folder here and forces
                // the prompt, matching the rejection check inside the dialog loop.
                if (IsValidPath(this.InstallFolder()))
                {
                    askUser = true;
                }
                if (askUser)
                {
                    // A recorded folder takes precedence over adoption and the dialog, and is used
                    // without any further check.
                    string storedPath = ConfigReader.ReadRecordedInstallFolder(this);
                    if (!string.IsNullOrEmpty(storedPath))
                    {
                        this.SetInstallFolder(storedPath);
                    }
                    else if (this.TryAdopt(A_2))
                    {
                        ConfigItem.FromXml(Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                    }
                    else if (!A_0)
                    {
                        this.SetInstallFolder("");
                        return false;
                    }
                    else
                    {
                        bool retry = true;
                        // Each pass shows a fresh form; the loop ends only on a cancel, which
                        // returns false, or on an accepted folder for which IsValidPath is false.
                        while (retry)
                        {
                            PathSettingsForm modalWindow = new PathSettingsForm();
                            modalWindow.DialogTitle = this.Name();
                            modalWindow.SelectedFolder = initialPath;
                            modalWindow.UpdateDisplay();
                            if (modalWindow.ShowDialog() != DialogResult.OK)
                            {
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏conte₡€₮┱┳┯┽❵❵❟❷❼革", 11) + this.Name());
                                ConfigItem.TrySetPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                this.SetInstallFolder(null);
                                return false;
                            }
                            this.SetInstallFolder(modalWindow.SelectedFolder);
                            ConfigItem.FromXml(string.Format(Localizer.b("⁷㶺ၵ⇿⁻┿✳⑽┴㵹㱶ักꤑꚠៅ㲽ⳮばꯩ壝募ෂพఽ泊", 11), ConfigItem.FallbackPath, this.InstallFolder()));
                            // A rejected selection is cleared after the message, so the next pass
                            // offers the original initialPath again rather than the rejected
                            // folder.
                            if (IsValidPath(this.InstallFolder()))
                            {
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + this.InstallFolder());
                                MessageDialog.ShowMessageWithIcon(Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + this.InstallFolder(), Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                this.SetInstallFolder(null);
                            }
                            else
                            {
                                retry = false;
                            }
                        }
                        // Accepting the dialog with an empty selection also fails, clearing the
                        // folder to null.
                        if (string.IsNullOrEmpty(this.InstallFolder()))
                        {
                            ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                            ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                            ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + this.Name());
                            this.SetInstallFolder(null);
                            return false;
                        }
                    }
                }
                else if (string.IsNullOrEmpty(this.InstallFolder()))
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + this.Name());
                    ConfigItem.TrySetPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                    this.SetInstallFolder(null);
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.SetInstallFolder(null);
                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11));
                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + ex.Message);
                ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + this.Name());
                return false;
            }
        }

        // result starts true and only ever drops to false, so every item in every collection is
        // attempted even after an earlier failure.
        bool result = true;
        foreach (EnvironmentVariableNode variable in this.Separator())
        {
            if (!variable.LogAtLevelD(this.InstallFolder()))
            {
                if (A_1)
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + ((EnvVarEntry)variable).ReadName);
                }
                result = false;
            }
        }
        foreach (CopyOperation operation in this.Filter())
        {
            // Copy operations also get the checker's Key and a false flag, unlike the other item
            // kinds, which receive only the folder.
            if (!operation.RunOperation(this.InstallFolder(), this.Key(), false))
            {
                if (A_1)
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + operation.DisplayName());
                }
                result = false;
            }
        }
        foreach (Element element in this.Tag())
        {
            // Failed elements are cast to RegistryItem for the message, so with A_1 set an element
            // of another type would throw an InvalidCastException here.
            if (!element.ResolveValueForFolder(this.InstallFolder()))
            {
                if (A_1)
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + ((RegistryItem)element).Node);
                }
                result = false;
            }
        }
        foreach (ShortcutItem2 shortcut in this.SelectAttributes())
        {
            if (!shortcut.LogAtLevelG(this.InstallFolder()))
            {
                if (A_1)
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + shortcut.Title());
                }
                result = false;
            }
        }
        foreach (AttributeRef attribute in this.AttributeCount())
        {
            if (!attribute.ExpandPathForFolder(this.InstallFolder()))
            {
                if (A_1)
                {
                    ConfigItem.FromPath(ConfigItem.FallbackPath + Localizer.b("楁ॸ㎧⎥⁦⎤∏≧⑪┼▩◸❻❺打丣卹", 11) + attribute.Name);
                }
                result = false;
            }
        }
        // True only when every item in all five collections succeeded; empty collections leave it
        // true.
        return result;
    }
}
