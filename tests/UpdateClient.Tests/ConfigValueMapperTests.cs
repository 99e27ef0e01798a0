extern alias Installer;
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Installer::UtilityCommon;
using Xunit;

public class ConfigValueMapperTests
{
    static readonly string[] RedistFiles =
    {
        "vcredist_x86sp1_2005.exe", "vcredist_x64sp1_2005.exe", "vcredist_x86_2008.exe", "vcredist_ia64_2008.exe",
        "vcredist_x86sp1_2008.exe", "vcredist_ia64sp1_2008.exe", "vcredist_x86_2010.exe", "vcredist_x64_2010.exe",
        "vcredist_x86_2010_beta.exe", "vcredist_x86sp1_2010.exe", "vcredist_x64sp1_2010.exe", "vcredist_x86_2012.exe",
        "vcredist_x64_2012.exe", "vcredist_x86sp1_2012.exe", "vcredist_x64sp1_2012.exe", "vcredist_x86sp2_2012.exe",
        "vcredist_x64sp2_2012.exe", "vcredist_x86sp3_2012.exe", "vcredist_x64sp3_2012.exe", "vcredist_x86_2013.exe",
        "vcredist_x64_2013.exe", "vc_redist_x86_2015.exe", "vc_redist_x64_2015.exe", "vc_redist_x86_2017.exe",
        "vc_redist_x64_2017.exe", "vc_redist_x86_2019.exe", "vc_redist_x64_2019.exe", "vc_redist_x86_2022.exe",
        "vc_redist_x64_2022.exe",
    };

    [Fact]
    public void RedistFileNameGivesItsVersion()
    {
        eVCRedistVersion version = ConfigValueMapper.MapKeyToVersion("vcredist_x86sp1_2010.exe", eVCRedistVersion.Unknown);

        Assert.Equal(eVCRedistVersion.eVCR2010x86sp1, version);
        Assert.Equal(2010, version.GetReleaseYear());
        Assert.Equal(Architecture.X86, version.GetArchitecture());
        Assert.Equal("x86", version.GetDisplayName());
        Assert.Equal("10.0.40219.325", version.GetVCRedistLabel());
    }

    [Fact]
    public void EveryRedistFileNameMapsToItsYearAndPlatform()
    {
        foreach (string file in RedistFiles)
        {
            eVCRedistVersion version = ConfigValueMapper.MapKeyToVersion(file.ToUpperInvariant(), eVCRedistVersion.Unknown);
            Assert.NotEqual(eVCRedistVersion.Unknown, version);
            Assert.Equal(int.Parse(Regex.Match(file, @"_(\d{4})").Groups[1].Value), version.GetReleaseYear());
            Assert.Equal(!file.Contains("x86"), version.IsX64());
            Assert.NotEqual("", version.GetVCRedistLabel());
        }
        Assert.Equal(eVCRedistVersion.None, ConfigValueMapper.MapKeyToVersion("setup.exe", eVCRedistVersion.None));
        Assert.Equal(eVCRedistVersion.None, ConfigValueMapper.MapKeyToVersion(null, eVCRedistVersion.None));
        Assert.Equal(0, eVCRedistVersion.Unknown.GetReleaseYear());
    }

    [Fact]
    public void ClientProfileTextReadsBack()
    {
        // every profile's text is a hidden text that reads as the placeholder: each reads back as the first profile
        foreach (ClientProfile profile in new[] { ClientProfile.Default2, ClientProfile.Client, ClientProfile.Full, ClientProfile.Extended })
            Assert.Equal(ClientProfile.Default2, ConfigValueMapper.ParseClientProfile(profile.DescribeClientProfile(), ClientProfile.Client));
        Assert.Equal(ClientProfile.Full, ConfigValueMapper.ParseClientProfile("", ClientProfile.Full));
        Assert.Equal(ClientProfile.Full, ConfigValueMapper.ParseClientProfile("other", ClientProfile.Full));
    }

    [Fact]
    public void RegistryNamesReadBack()
    {
        foreach (RegistryView view in new[] { RegistryView.Default, RegistryView.Registry32, RegistryView.Registry64 })
            Assert.Equal(view, ConfigValueMapper.ParseRegistryView(view.ToRegistryViewName(), RegistryView.Default));
        Assert.Equal(RegistryValueKind.ExpandString, ConfigValueMapper.ParseRegistryValueKind("reg_expand_sz", RegistryValueKind.Unknown));
        Assert.Equal(RegistryValueKind.Unknown, ConfigValueMapper.ParseRegistryValueKind("", RegistryValueKind.Unknown));
        Assert.Equal(Architecture.a, ConfigValueMapper.ParseRegistryHive("hkey_users", Architecture.X86));
        Assert.Equal(Architecture.X86, ConfigValueMapper.ParseRegistryHive("HKEY_NONE", Architecture.X86));
    }

    [Fact]
    public void LatestActivityIsTheEarlierOfAccessAndWrite()
    {
        string path = Path.GetTempFileName();
        try
        {
            File.SetLastWriteTime(path, new DateTime(2020, 1, 1));
            File.SetLastAccessTime(path, new DateTime(2021, 1, 1));
            Assert.Equal(new DateTime(2020, 1, 1), new FileInfo(path).GetLatestActivity());
            File.SetLastAccessTime(path, new DateTime(2019, 1, 1));
            Assert.Equal(new DateTime(2019, 1, 1), new FileInfo(path).GetLatestActivity());
        }
        finally
        {
            File.Delete(path);
        }
    }
}
