using System;
using System.Collections;
using Microsoft.Win32;

public class VcRedistDetector : ComponentBase
{
	public VcRedistDetector()
	{
		this.SetLevel(0);
		this.SetVersion(UtilityCommon.eVCRedistVersion.None);
		this.probe = null;
		this.SetInstalled(false);
		this.SetLabel("");
		this.SetIndex(-1);
		this.SetPath("");
		this.matches = new ArrayList();
	}

	public UtilityCommon.eVCRedistVersion Version()
	{
		return this.version;
	}

	private void SetVersion(UtilityCommon.eVCRedistVersion version)
	{
		this.version = version;
	}

	public static string GetDisplayName(UtilityCommon.eVCRedistVersion version)
	{
		string result = "";
		switch (version)
		{
			case UtilityCommon.eVCRedistVersion.eVCR2005x86sp1:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2005x64sp1:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x86sp1:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x64sp1:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x86SP1Beta:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x86sp1:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x64sp1:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x86up1:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x64up1:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x86up3:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x64up3:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x86up4:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x64up4:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2013x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2013x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2015x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2015x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2017x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2017x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2019x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2019x64:
				result = "x64";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2022x86:
				result = "x86";
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2022x64:
				result = "x64";
				break;
			default:
				result = Localizer.b("", 16);
				break;
		}
		return result;
	}

	public string VersionName()
	{
		return VcRedistDetector.GetDisplayName(this.Version());
	}

	public bool IsInstalled()
	{
		return this.installed;
	}

	private void SetInstalled(bool installed)
	{
		this.installed = installed;
	}

	internal bool TryInitialize(ItemHandler probe)
	{
		bool result;
		try
		{
			this.probe = probe;
			this.SetVersion((UtilityCommon.eVCRedistVersion)this.probe.GetRedistVersion());
			result = true;
		}
		catch
		{
			result = false;
		}
		return result;
	}

	public string Label()
	{
		return this.label;
	}

	private void SetLabel(string label)
	{
		this.label = label;
	}

	public int Index()
	{
		return this.index;
	}

	private void SetIndex(int index)
	{
		this.index = index;
	}

	public string Path()
	{
		return this.path;
	}

	private void SetPath(string path)
	{
		this.path = path;
	}

	public bool IsVersionEightOrLater()
	{
		return this.Level() >= 8;
	}

	public bool IsVersionThreeOrLater()
	{
		return this.Level() >= 3;
	}

	public int Level()
	{
		return this.level;
	}

	private void SetLevel(int level)
	{
		this.level = level;
	}

	public static string GetInstallPath(UtilityCommon.eVCRedistVersion version)
	{
		string result = "";
		switch (version)
		{
			case UtilityCommon.eVCRedistVersion.eVCR2005x86sp1:
				result = AppInfo.VcRedist2005X86Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2005x64sp1:
				result = AppInfo.VcRedist2005X64Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x86sp1:
				result = AppInfo.VcRedist2008X86Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2008x64sp1:
				result = AppInfo.VcRedist2008X64Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x86:
				result = AppInfo.VcRedist2010X86DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x86sp1:
				result = AppInfo.VcRedist2010X86Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2010x64sp1:
				result = AppInfo.VcRedist2010X64Sp1DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x86up4:
				result = AppInfo.VcRedist2012X86Up4DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2012x64up4:
				result = AppInfo.VcRedist2012X64Up4DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2015x86:
				result = AppInfo.VcRedist2015X86DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2015x64:
				result = AppInfo.VcRedist2015X64DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2017x86:
				result = AppInfo.VcRedist2017X86DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2017x64:
				result = AppInfo.VcRedist2017X64DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2019x86:
				result = AppInfo.VcRedist2019X86DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2019x64:
				result = AppInfo.VcRedist2019X64DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2022x86:
				result = AppInfo.VcRedist2022X86DownloadUrl;
				break;
			case UtilityCommon.eVCRedistVersion.eVCR2022x64:
				result = AppInfo.VcRedist2022X64DownloadUrl;
				break;
		}

		return result;
	}

	public override void ScanRegistry()
	{
		const int textKey = 11;
		this.LogMessage(Localizer.b("", textKey));
		this.LogMessage(Environment.NewLine + ConfigValueMapper.ToDisplayName(this.Version()) + Environment.NewLine);
		this.LogMessage(Localizer.b("", textKey));
		this.SetPath("");

		try
		{
			if (this.probe != null && this.probe.GetValueChecks() != null)
			{
				RegistryCheck[] u = this.probe.GetValueChecks();
				for (int num2 = 0, position = 1; num2 < u.Length; num2++, position++)
				{
					RegistryCheck check = u[num2];
					try
					{
						this.LogMessage(string.Concat(new string[]
						{
							check.GetHive().ToString(),
							Localizer.b("", textKey),
							check.GetRegistryView().ToString(),
							Localizer.b("", textKey),
							check.GetKeyPath()
						}));
						RegistryKey baseKey = check.GetHive();
						if (check.GetRegistryView() == RegistryView.Registry32 || check.GetRegistryView() == RegistryView.Registry64)
						{
							if (check.GetHive() == Microsoft.Win32.Registry.LocalMachine)
							{
								baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, check.GetRegistryView());
							}
							if (check.GetHive() == Microsoft.Win32.Registry.CurrentUser)
							{
								baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, check.GetRegistryView());
							}
						}
						RegistryKey registryKey = baseKey.OpenSubKey(check.GetKeyPath());
						if (registryKey == null)
						{
							continue;
						}
						string text5 = (string)registryKey.GetValue(check.GetValueName());
						if (string.IsNullOrEmpty(text5))
						{
							continue;
						}
						this.SetLabel(text5);
						this.SetIndex(position);
						this.LogMessage(ComponentBase.aae + Localizer.b("", textKey) + text5);
						this.SetPath("");
						if (string.IsNullOrEmpty(this.Label()))
						{
							continue;
						}
						int num4 = this.Label().IndexOf("*");
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							num4 = this.Label().IndexOf(Localizer.b("", textKey));
						}
						if (num4 < 0)
						{
							continue;
						}
						this.SetPath(this.Label().Substring(num4));
						break;
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}

		if (string.IsNullOrEmpty(this.Path()))
		{
			this.SetInstalled(true);
		}
		if (this.Label() != null && this.Label().Contains(Localizer.b("", textKey)))
		{
			this.SetInstalled(true);
		}

		try
		{
			this.SetLevel(0);
			if (this.probe != null && this.probe.GetKeyChecks() != null)
			{
				RegistryCheck[] array = this.probe.GetKeyChecks();
				for (int k = 0; k < array.Length; k++)
				{
					RegistryCheck item = array[k];
					RegistryKey registryKey3 = null;
					try
					{
						try
						{
							string str = null;
							bool flag = false;
							this.LogMessage(string.Concat(new string[]
							{
								item.GetHive().ToString(),
								Localizer.b("", textKey),
								item.GetRegistryView().ToString(),
								Localizer.b("", textKey),
								item.GetKeyPath(),
								Localizer.b("", textKey),
								item.GetValueName()
							}));
							RegistryKey d = item.GetHive();
							if (item.GetRegistryView() == RegistryView.Registry32 || item.GetRegistryView() == RegistryView.Registry64)
							{
								if (item.GetHive() == Microsoft.Win32.Registry.LocalMachine)
								{
									d = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, item.GetRegistryView());
								}
								if (item.GetHive() == Microsoft.Win32.Registry.CurrentUser)
								{
									d = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, item.GetRegistryView());
								}
							}
							registryKey3 = d.OpenSubKey(item.GetKeyPath());
							if (registryKey3 == null)
							{
								this.LogMessage(ComponentBase.aae + Localizer.b("", textKey));
								continue;
							}
							if (item.GetValueName() == null)
							{
								str = Localizer.b("", textKey);
								flag = true;
							}
							else
							{
								try
								{
									string text = (string)registryKey3.GetValue(item.GetValueName());
									if (!string.IsNullOrEmpty(text))
									{
										str = text;
										flag = true;
									}
								}
								catch (Exception ex)
								{
									this.LogMessage(ComponentBase.aae + ex.Message);
								}
							}
							if (flag)
							{
								this.LogMessage(ComponentBase.aae + Localizer.b("", textKey) + str);
								this.SetLevel(this.Level() | item.GetCheckFlags());
								this.matches.Add(item);
							}
							else
							{
								this.LogMessage(ComponentBase.aae + Localizer.b("", textKey));
							}
						}
						catch (Exception ex2)
						{
							this.LogMessage(ComponentBase.aae + ex2.Message);
						}
					}
					finally
					{
						if (registryKey3 != null)
						{
							registryKey3.Close();
						}
					}
				}
			}
			this.LogScanResult();
		}
		catch
		{
		}
	}

	protected void LogMessage(string message)
	{
		if (VcRedistDetector.VerboseLogging)
		{
			ComponentBase.WriteLogEntry(new LogEntry(LogLevel2.a, message));
		}
	}

	public override void WriteReport()
	{
		const int textKey = 11;
		try
		{
			if (!this.IsVersionThreeOrLater())
			{
				return;
			}
			string[] array = new string[8];
			array[0] = this.VersionName();
			array[1] = ComponentBase.aae;
			array[2] = this.Path();
			array[3] = ComponentBase.aae;
			array[4] = Localizer.b("", textKey);
			array[5] = this.Level().ToString(Localizer.b("", textKey));
			array[6] = Localizer.b("", textKey);
			array[7] = this.Index().ToString();
			string blurb = string.Concat(array);
			if (this.IsInstalled())
			{
				blurb = blurb + Localizer.b("", textKey) + this.Label() + Localizer.b("", textKey);
			}
			blurb += Localizer.b("", textKey);
			ComponentBase.WriteInfoLine(new object[]
			{
				ComponentBase.aae + blurb
			});
		}
		catch
		{
		}
	}

	private ItemHandler probe;

	[NonSerialized]
	internal string output;

	private UtilityCommon.eVCRedistVersion version;

	private bool installed;

	private string label;

	private int index;

	private string path;

	private int level;

	private ArrayList matches;

	public static bool VerboseLogging;

	// the outcome of the scan: installed, and the flags of the keys found
	private void LogScanResult()
	{
		this.LogMessage(ComponentBase.aae + this.VersionName() + ComponentBase.aae + this.IsInstalled() + ComponentBase.aae + this.Level() + ComponentBase.aae + this.matches.Count);
	}
}
