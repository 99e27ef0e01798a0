/*
 * Asks the user to confirm writing one registry value, then writes it. The constructor stores the
 * hive, view, key path, value name and a numeric value, and leaves the entry inactive. When
 * IsExpired runs, it builds a confirmation message from localized format strings and shows it in
 * an OK/Cancel dialog. If the user confirms, it opens the base key for the chosen hive and view,
 * creates or opens the subkey, and writes the value. Each failure is reported in a message box
 * rather than thrown, so the caller only sees the true/false result.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;

public class RegistryValueEntry : TimedEntry
{
    /// <summary>
    /// Optional text placed above the summary; when empty, no header line is written.
    /// </summary>
    private string header;
    /// <summary>
    /// Optional text placed after the summary; when empty, a localized default line is used
    /// instead.
    /// </summary>
    private string details;
    private RegistryHive hive;
    private RegistryView view;
    /// <summary>
    /// Chooses both how IsExpired formats the value and which SetValue branch writes it.
    /// </summary>
    private RegistryValueKind valueKind;
    private string keyPath;
    private string valueName;
    /// <summary>
    /// Held as object; with the DWord kind set by the constructor it holds a boxed long, which
    /// IsExpired unboxes with a (long) cast.
    /// </summary>
    private object value;
    /// <summary>
    /// Marked NonSerialized, so it is left out of serialized copies of the entry.
    /// </summary>
    [NonSerialized]
    internal string Note;
    public RegistryValueEntry(string header, string details, RegistryHive hive, RegistryView view, string keyPath, string valueName, long value)
    {
        this.header = header;
        this.details = details;
        this.hive = hive;
        this.view = view;
        // The constructor only accepts a long, so the kind is fixed to DWord here.
        this.valueKind = RegistryValueKind.DWord;
        this.keyPath = keyPath;
        this.valueName = valueName;
        // A new entry starts inactive; only a cancelled prompt in IsExpired sets it active again.
        this.value = value; base.SetActive(false);
    }
    /// <summary>
    /// Turns the view into a display label for the confirmation text and the error messages.
    /// </summary>
    private static string GetViewName(RegistryView view)
    {
        switch (view)
        {
            case RegistryView.Registry32:
                return global::Localizer.b("", 1);
            case RegistryView.Registry64:
                return global::Localizer.b("", 1);
            case RegistryView.Default:
                return global::Localizer.b("", 1);
            default:
                return global::Localizer.b("", 1);
        }
    }
    private static string GetHiveName(RegistryHive hive)
    {
        // Used as the fallback label for any hive value that the switch does not list.
        string name = global::Localizer.b("", 3);
        switch (hive)
        {
            case RegistryHive.ClassesRoot:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.CurrentUser:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.LocalMachine:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.Users:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.PerformanceData:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.CurrentConfig:
                name = global::Localizer.b("", 3);
                break;
            case RegistryHive.DynData:
                name = global::Localizer.b("", 3);
                break;
            default:
                break;
        }
        return name;
    }
    /// <summary>
    /// Returns true only when SetValue completed without an exception; returns false when the user
    /// cancels or any step fails.
    /// </summary>
    public override bool IsExpired()
    {
        // Deactivated before the prompt, so the entry stays inactive after every outcome except
        // Cancel.
        base.SetActive(false);
        bool written = false;
        try
        {
            StringBuilder text = new StringBuilder();
            if (!string.IsNullOrEmpty(this.header))
            {
                text.AppendLine(this.header);
            }
            text.AppendLine(global::Localizer.b("", 18));
            text.AppendLine();
            text.AppendFormat(global::Localizer.b("", 18), GetHiveName(this.hive), GetViewName(this.view));
            text.AppendFormat(global::Localizer.b("", 18), this.keyPath);
            text.AppendFormat(global::Localizer.b("", 18), this.valueName);
            if (this.valueKind == RegistryValueKind.String)
            {
                text.AppendFormat(global::Localizer.b("", 18), (string)this.value);
            }
            else
            {
                // Unboxes the stored long; if value held any other type, the cast would throw and
                // the outer catch would report it.
                text.AppendFormat(global::Localizer.b("", 18), ((long)this.value).ToString());
            }
            text.AppendLine();
            text.AppendLine();
            if (!string.IsNullOrEmpty(this.details))
            {
                text.AppendLine(this.details);
            }
            else
            {
                text.AppendLine(global::Localizer.b("", 18));
            }
            text.AppendLine(global::Localizer.b("", 18));
            // Cancel, or closing the dialog, reactivates the entry and returns false without
            // touching the registry.
            if (MessageBox.Show(text.ToString(), global::Localizer.b("", 18), MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                base.SetActive(true);
                return false;
            }
            RegistryKey baseKey = null;
            RegistryKey subKey = null;
            try
            {
                // Opens the root of the hive in the requested 32-bit, 64-bit or default view.
                baseKey = RegistryKey.OpenBaseKey(this.hive, this.view);
                if (baseKey == null)
                {
                    throw new Exception(global::Localizer.b("", 18) + GetHiveName(this.hive) + global::Localizer.b("", 18) + GetViewName(this.view) + global::Localizer.b("", 18));
                }
                // CreateSubKey opens the key if it exists and creates it if not, so a missing path
                // is not an error here.
                subKey = baseKey.CreateSubKey(this.keyPath);
                if (subKey == null)
                {
                    throw new Exception(global::Localizer.b("", 18) + this.keyPath);
                }
                // done decides between the success dialog and the fallback message; written is the
                // method's return value.
                bool done = false;
                if (this.valueKind == RegistryValueKind.String)
                {
                    subKey.SetValue(this.valueName, this.value, RegistryValueKind.String);
                    done = true;
                    written = true;
                }
                else if (this.valueKind == RegistryValueKind.DWord)
                {
                    subKey.SetValue(this.valueName, this.value, RegistryValueKind.DWord);
                    done = true;
                    written = true;
                }
                if (done)
                {
                    MessageBox.Show(global::Localizer.b("", 18), global::Localizer.b("", 18));
                }
                else
                {
                    MessageBox.Show(
                        global::Localizer.b("", 18) + GetViewName(this.view) + global::Localizer.b("", 18) + this.keyPath +
                        global::Localizer.b("", 18) + this.valueName + global::Localizer.b("", 18) + this.value?.ToString() +
                        global::Localizer.b("", 18), global::Localizer.b("", 18), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from opening, creating or writing the key; written stays false,
                // so the method returns false.
                MessageBox.Show(
                    global::Localizer.b("", 18) + GetViewName(this.view) + global::Localizer.b("", 18) + this.keyPath +
                    global::Localizer.b("", 18) + this.valueName + global::Localizer.b("", 18) + this.value?.ToString() +
                    global::Localizer.b("", 18) + ex.Message, global::Localizer.b("", 18), MessageBoxButtons.OK);
            }
            finally
            {
                // Closes the subkey whether the write succeeded or threw.
                if (subKey != null)
                {
                    subKey.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // Catches failures outside the registry block, such as a cast error while building the
            // confirmation text.
            MessageBox.Show(
                global::Localizer.b("", 18) + GetViewName(this.view) + global::Localizer.b("", 18) + this.keyPath +
                global::Localizer.b("", 18) + this.valueName + global::Localizer.b("", 18) + this.value?.ToString() +
                global::Localizer.b("", 18) + ex.Message, global::Localizer.b("", 18), MessageBoxButtons.OK);
        }
        return written;
    }
}
