extern alias Installer;

using Xunit;
using Localizer = Installer::Localizer;

public class TextTests
{
    [Fact]
    public void LocalizerUndoesTheInstallerEncoding()
    {
        string text = "Software Name";

        Assert.Equal(text, Localizer.b(Encode(text, 19), 19));
        Assert.Equal(text, Localizer.GetString(Encode(text, 3), 3));
        Assert.Equal("", Localizer.b("", 5));
        Assert.NotEqual(text, Localizer.b(Encode(text, 19), 18));
    }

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
        Assert.Equal("ah (10060)", ConfigStrings.c((ErrorCode2)10060));
    }

    // the inverse of the decoder: the key starts at 51647221 + seed + 318, two steps per char
    private static string Encode(string text, int seed)
    {
        char[] chars = text.ToCharArray();
        int key = 51647221 + seed + 318;
        for (int i = 0; i < chars.Length; i++)
        {
            int high = chars[i] >> 8, low = chars[i] & 0xFF;
            chars[i] = (char)(((low ^ (key + 1)) & 0xFF) << 8 | ((high ^ key) & 0xFF));
            key += 2;
        }
        return new string(chars);
    }
}
