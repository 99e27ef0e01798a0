extern alias Installer;

using Xunit;
using TextNormalizer = Installer::TextNormalizer; // built in Installer (its RowRecord uses it too)

public class TextTests
{
    [Fact]
    public void TextNormalizerTreatsNullAndEmptyAlike()
    {
        Assert.Equal("", TextNormalizer.NormalizeText(null));
        Assert.Equal("abc", TextNormalizer.NormalizeText("abc"));
        Assert.Equal(0, TextNormalizer.CompareTextWithPlaceholder(null, "", false));
        Assert.Equal(0, TextNormalizer.CompareTextWithPlaceholder("ABC", "abc", true));
        Assert.NotEqual(0, TextNormalizer.CompareTextWithPlaceholder("ABC", "abc", false));
        Assert.True(TextNormalizer.CompareTextWithPlaceholder(null, "abc", true) < 0);
    }

    [Fact]
    public void ErrorTextPutsTheTimeWindowReportFirst()
    {
        ConfigStrings.ExtraText = "outside the service window";

        Assert.StartsWith("outside the service window", ConfigStrings.ResolveMessage(ErrorCode2.bf));
        Assert.Equal("", ConfigStrings.ResolveMessage(ErrorCode2.Success));
        Assert.Null(ConfigStrings.ResolveMessage(ErrorCode2.d));
        Assert.Equal("ah (10060)", ConfigStrings.FormatErrorCode((ErrorCode2)10060));
    }
}
