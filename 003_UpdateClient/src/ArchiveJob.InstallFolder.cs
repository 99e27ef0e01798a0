/*
 * Checks that a configured item's recorded install folder exists, after an optional confirmation
 * dialog. If the item's tag text is non-empty and IsMuted is false, a dialog is built from that
 * text and the item's expanded category, and cancelling it returns ConnectionState2.l. The
 * recorded folder is then read, checked, passed to A_0 through TrySetPath, and optionally checked
 * for a sub-path built from the item's Suffix and Separator values. Any missing or failed step
 * returns ConnectionState2.h; success returns ConnectionState2.c.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public abstract partial class ArchiveJob
{
    private ConnectionState2 ProcessDocument(ContentChecker A_0)
    {
        string text = null;
        string text2 = null;
        WriteDefault();
        LogConditional(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17), true);
        if (Item == null)
        {
            LogWarning(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
            return ConnectionState2.h;
        }
        text = ((ConfigItem)Item).Tag();
        if (!string.IsNullOrEmpty(text) && !IsMuted)
        {
            string text3 = ((ConfigItem)Item).Category();
            text3 = PathTokens.ExpandPlaceholders(text3);
            AboutForm aboutForm = new AboutForm();
            aboutForm.Title = Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17);
            aboutForm.Message = null;
            aboutForm.Details = null;
            text = NormalizeText(text);
            // If the text contains the marker string, Details gets its lines split on '\n';
            // otherwise Message gets the text, normalized a second time.
            if (text.Contains(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17)))
            {
                aboutForm.Details = text.Split(new char[] { '\n' });
            }
            else
            {
                aboutForm.Message = NormalizeText(text);
            }
            aboutForm.LinkUrl = text3;
            aboutForm.LoadContent();
            if (aboutForm.ShowDialog() == DialogResult.Cancel)
            {
                LogError(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
                return ConnectionState2.l;
            }
        }
        text2 = null;
        string text4 = ((ConfigItem)Item).Suffix();
        string text5 = ((ConfigItem)Item).Separator();
        try
        {
            LogInfo(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
            // A thrown exception is logged and turned into h, so the caller never sees it.
            text2 = ConfigReader.ReadRecordedInstallFolder(Item);
        }
        catch (Exception ex)
        {
            LogWarning(string.Format(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17), ex.Message));
            return ConnectionState2.h;
        }
        if (string.IsNullOrEmpty(text2))
        {
            // Both branches return h; only the logged messages depend on whether ReadPlatform is
            // Disabled.
            if (Item.ReadPlatform() != ConnectionState.Disabled)
            {
                LogWarning(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
                return ConnectionState2.h;
            }
            LogWarning(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
            LogTrace(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
            return ConnectionState2.h;
        }
        if (!Directory.Exists(text2))
        {
            LogWarning(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
            return ConnectionState2.h;
        }
        LogInfo(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17));
        // TrySetPath runs before the sub-path checks, so A_0 keeps the folder even if a later
        // check returns h; its result is ignored.
        A_0.TrySetPath(text2);
        if (string.IsNullOrEmpty(text4))
        {
            return ConnectionState2.c;
        }
        if (!string.IsNullOrEmpty(text5))
        {
            // For example, folder C:\App, suffix bin and separator x.dll must give an existing
            // file C:\App\bin\x.dll.
            string filePath = Path.Combine(text2, text4, text5);
            if (!File.Exists(filePath))
            {
                LogSourced(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17), filePath);
                return ConnectionState2.h;
            }
            LogInfo(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17) + filePath);
            return ConnectionState2.c;
        }
        // Without a separator value, folder plus suffix must exist as a directory.
        string directoryPath = Path.Combine(text2, text4);
        if (!Directory.Exists(directoryPath))
        {
            LogSourced(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17), directoryPath);
            return ConnectionState2.h;
        }
        LogInfo(Localizer.b("尡娣买嗫搭尳嚿序鰥䍷摄俶覊嫱嬣鬋", 17) + directoryPath);
        return ConnectionState2.c;
    }
}
