using System.Xml;
using Xunit;

// A patch component runs its commands one by one and turns each exit code into an error code. Its command text
// is read through an XPath that is a hidden text and decodes to "": no command is read, so nothing runs and the
// patch reports that it had nothing to start.
[Collection("Log")]
public class PatchComponentTests
{
    [Fact]
    public void PatchWhoseCommandsCantBeReadRunsNothing()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Patch>/bin/true</Patch>");
        PatchComponent patch = new PatchComponent(document.DocumentElement);

        Assert.True(patch.ReportFailure(@"C:\Product"));
        Assert.False(patch.HasUpdate());
        Assert.Equal(ErrorCode2.Code32508, patch.ReportWarning(""));
    }
}
