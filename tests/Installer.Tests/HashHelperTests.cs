using System.IO;
using Xunit;

public class HashHelperTests
{
    private const string AbcHash = "ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=";

    [Fact]
    public void TextAndFileHashesAreBase64Sha256()
    {
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, "abc");
            Assert.Equal(AbcHash, HashHelper.ComputeTextHash("abc"));
            Assert.Equal(AbcHash, HashHelper.ComputeFileHash(path));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void MissingInputGivesEmptyHash()
    {
        Assert.Equal("", HashHelper.ComputeTextHash(""));
        Assert.Equal("", HashHelper.ComputeFileHash(Path.Combine(Path.GetTempPath(), "no-such-file.bin")));
        Assert.Equal("", HashHelper.ComputeFileHash(null));
    }
}
