using System;
using System.IO;
using Xunit;

// Folder access for everyone (DirectoryAccessHelper): the folder is made, the access rule needs ACLs, which
// throw under Mono.
public class FolderAccessTests
{
    [Fact]
    public void GrantingFullControlMakesTheFolderButTheRuleNeedsACLs()
    {
        string folder = Path.Combine(Path.GetTempPath(), "installer-tests-access-" + Guid.NewGuid().ToString("N"));
        try
        {
            Assert.False(DirectoryAccessHelper.GrantFullControl(folder));
            Assert.True(Directory.Exists(folder));
            Assert.Null(DirectoryAccessHelper.HasFullControlAccess(folder));
            Assert.Null(DirectoryAccessHelper.HasFullControlAccess(folder + "-missing"));
            Assert.ThrowsAny<Exception>(() => DirectoryAccessHelper.GrantFullControlAccess(folder, true));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
