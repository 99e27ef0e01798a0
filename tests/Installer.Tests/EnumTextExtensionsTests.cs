using Microsoft.Win32;
using Xunit;

public class EnumTextExtensionsTests
{
    [Fact]
    public void WindowStyleNamesParseCaseInsensitivelyWithFallback()
    {
        Assert.Equal(Kind.Third, EnumTextExtensions.ToName("min", Kind.Zero));
        Assert.Equal(Kind.First, EnumTextExtensions.ToName("MAX", Kind.Zero));
        Assert.Equal(Kind.Second, EnumTextExtensions.ToName("Hide", Kind.Zero));
        Assert.Equal(Kind.Zero, EnumTextExtensions.ToName("other", Kind.Zero));
        Assert.Equal(Kind.Zero, EnumTextExtensions.ToName(null, Kind.Zero));
    }

    [Fact]
    public void ShortcutEnumsFormatWithDefaults()
    {
        Assert.Equal("Personal", ShortcutEntry.ShortcutScope.Personal.ToName());
        Assert.Equal("AllUsers", ShortcutEntry.ShortcutScope.Common.ToName());
        Assert.Equal("StartMenu", ShortcutEntry.ShortcutLocation.StartMenu.ToName());
        Assert.Equal("All", ShortcutEntry.ShortcutLocation.Unknown.ToName());
        Assert.Equal("Minimized", ShortcutEntry.WindowState2.Minimized.ToName());
        Assert.Equal("Normal", ((ShortcutEntry.WindowState2)0).ToName());
    }

    [Fact]
    public void RegistryViewAndChannelParseKnownNamesOnly()
    {
        Assert.Equal(RegistryView.Registry64, EnumTextExtensions.ParseRegistryView("X64", RegistryView.Default));
        Assert.Equal(RegistryView.Registry32, EnumTextExtensions.ParseRegistryView(null, RegistryView.Registry32));
        Assert.Equal(Channel2.Second, EnumTextExtensions.ParseChannel("2005x64", Channel2.First));
        Assert.Equal(Channel2.Third, EnumTextExtensions.ParseChannel("2012X86", Channel2.First));
        Assert.Equal(Channel2.First, EnumTextExtensions.ParseChannel("2019x64", Channel2.First));
    }

    [Fact]
    public void RedistArchitectureAndYearFollowTheVersion()
    {
        Assert.True(VcRedistVersion.eVCR2010x64sp1.IsX64());
        Assert.Equal(Channel2.Second, VcRedistVersion.VcRedist2022x64.GetArchitecture());
        Assert.Equal(Channel2.First, VcRedistVersion.eVCR2012x86up4.GetArchitecture());
        Assert.Equal(2012, VcRedistVersion.eVCR2012x86up4.GetYear());
        Assert.Equal(2005, VcRedistVersion.eVCR2005x64sp1.GetYear());
        Assert.Equal(0, VcRedistVersion.None.GetYear());
    }

    [Fact]
    public void FrameworkAndFeatureNamesFormat()
    {
        Assert.Equal("v4.8 Full", DotNetVersion.NET_4_8_Full.Strings());
        Assert.Equal("v2.0.50727", DotNetVersion.NET_2_0.Strings());
        Assert.Equal("WelcomeDlg_Install_BUTTON", FeatureKind.x.ToName());
        Assert.Equal("", FeatureKind.Default.ToName());
    }
}
