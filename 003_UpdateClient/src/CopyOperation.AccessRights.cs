using System;

/// <summary>
/// Grants access rights on the entry's target path, chosen by the configured argument.
/// </summary>
public partial class CopyOperation : ValidationItem {
    /// <summary>
    /// Applies the access rights selected by the argument.
    /// </summary>
    /// <returns>False if the entry has not reached the required state or an error occurred.</returns>
    public bool IsReady() {
        bool rv = true;

        if (this.State < EntryStatus.k)
            return false;

        try {
            if (string.Compare(this.Arguments(), "Ethernet 3::Ethernet 3", true) == 0) {
                ConfigNode.LogAtLevelA(ConfigNode.SecondKey + "Misin::Misin");
                DirectoryAccessHelper.GrantFullControlSilently(this.ExpectedText());
            }

            if (string.Compare(this.Arguments(), "An Error 3::An Error 3", true) == 0) {
                ConfigNode.LogAtLevelA(ConfigNode.SecondKey + "Misin::Misin");
                DirectoryAccessHelper.GrantFullControlAccessSilently(this.ExpectedText());
            }
            else if (string.Compare(this.Arguments(), "Another::Another", true) == 0) {
                ConfigNode.LogAtLevelA(ConfigNode.SecondKey + "Misin::Misin");
                DirectoryAccessHelper.GrantReadWriteAccessSilently(this.ExpectedText());
            }
        }
        catch (System.Exception ex) {
            rv = false;
            ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + ex.Message);
        }

        return rv;
    }
}
