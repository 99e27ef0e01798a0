/*
 * Opens the zip archive at the given path once, during construction, and keeps a lowercased list
 * of entry names that are files or end in a backslash, skipping names that contain a value from
 * Localizer.b. HasEntryNamed looks for a name equal, ignoring case, to another Localizer.b value,
 * and HasEntryEndingWith looks for a name ending in a backslash. IsFullyMatched requires both and
 * IsUnmatched requires neither. If the file is missing or reading throws, the list stays null or
 * partly filled, so both checks return false and IsUnmatched returns true.
 */
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class ZipNameIndex
{
    /// <summary>
    /// Holds the lowercased entry names and is null until SetupCampaignContent runs, which is why
    /// every query checks it for null first.
    /// </summary>
    private ArrayList mArrayList;

    private string mCampaignContentPath;

    [NonSerialized]
    internal string cacheKey;

    public bool HasEntryEndingWith()
    {
        if (mArrayList != null && mArrayList.Count > 0)
        {
            foreach (string item in mArrayList)
            {
                if (item != null && item.EndsWith("\\"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasEntryNamed()
    {
        if (mArrayList != null && mArrayList.Count > 0)
        {
            foreach (string item in mArrayList)
            {
                if (string.Compare(item, Localizer.b("", 4), true) == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsFullyMatched()
    {
        if (HasEntryNamed())
        {
            return HasEntryEndingWith();
        }
        return false;
    }

    public bool IsUnmatched()
    {
        if (!HasEntryNamed())
        {
            return !HasEntryEndingWith();
        }
        return false;
    }

    public ZipNameIndex(string path)
    {
        mCampaignContentPath = path;
        mArrayList = null;
        // The archive is read only here, so later changes to the file are not seen by this
        // instance.
        Parse();
    }

    private void Parse()
    {
        if (!File.Exists(mCampaignContentPath))
        {
            return;
        }
        ZipFile campaignContent = null;
        try
        {
            campaignContent = new ZipFile(mCampaignContentPath);
            SetupCampaignContent(campaignContent);
        }
        catch
        {
        }
        finally
        {
            // Closing in finally releases the archive even when SetupCampaignContent throws.
            if (campaignContent != null)
            {
                campaignContent.Close();
            }
            campaignContent = null;
        }
    }

    private void SetupCampaignContent(ZipFile zinst)
    {
        try
        {
            if (zinst == null)
            {
                return;
            }
            mArrayList = new ArrayList(zinst.Size + 1);
            foreach (object current in zinst)
            {
                if (current == null)
                {
                    continue;
                }
                ZipEntry item = (ZipEntry)current;
                // Non-file entries are kept only when their names end in a backslash, the same
                // suffix HasEntryEndingWith looks for.
                if (!item.IsFile && !item.Name.EndsWith("\\"))
                {
                    continue;
                }
                string text = item.Name;
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                text.Trim();
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                if (text.Contains(Localizer.b("", 5)))
                {
                    continue;
                }
                mArrayList.Add(text.ToLowerInvariant());
            }
        }
        catch
        {
        }
    }
}
