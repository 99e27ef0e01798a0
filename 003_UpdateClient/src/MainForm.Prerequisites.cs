using System;
using System.Text;
using System.Windows.Forms;
using UtilityCommon;

public partial class MainForm : Form
{
	private void CheckVcRedist2010X86Sp1(object sender, EventArgs e)
	{
		eVCRedistVersion version = eVCRedistVersion.eVCR2010x86sp1;
		try
		{
			if (VersionUtil.IsInstalled(version))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 5), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 5));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 5) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 5), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 5));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござ", 5));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじず", 5));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("", 5) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 5) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 5) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼ", 5) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 5) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 5), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2010X64Sp1(object sender, EventArgs e)
	{
		eVCRedistVersion version = UtilityCommon.eVCRedistVersion.eVCR2010x64sp1;
		try
		{
			if (VersionUtil.IsInstalled(version))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 1), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 1));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 1) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 1), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 1));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござ", 1));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじず", 1));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("", 1) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶ", 1) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 1) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼ", 1) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 1) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじ", 1), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2012X86Update4(object sender, EventArgs e)
	{
		eVCRedistVersion version = UtilityCommon.eVCRedistVersion.eVCR2012x86up4;
		try
		{
			if (VersionUtil.IsInstalled(version))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげご", 6), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 6));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 6) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 6), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじ", 6));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげご", 6) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞ", 6) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤂っしゆたきくぼげござじずぞだ", 6) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづ", 6) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづで", 6) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞ", 6), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2012X64Update4(object sender, EventArgs e)
	{
		eVCRedistVersion version = UtilityCommon.eVCRedistVersion.eVCR2012x64up4;
		try
		{
			if (VersionUtil.IsInstalled(version))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 4), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 4));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 4) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 4), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござ", 4));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげご", 4) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほ", 4) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたき", 4) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござ", 4) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼ", 4) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆた", 4), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2022X86(object sender, EventArgs e)
	{
		eVCRedistVersion version = UtilityCommon.eVCRedistVersion.eVCR2022x86;
		try
		{
			if (VersionUtil.IsRedistPresent(version, AppStrings.MinimumVersion))
			{
				MessageBox.Show(string.Format(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァアィイゥウグ", 12), VcRedistDetector.GetDisplayName(version), AppStrings.MinimumVersion.ToString(4)), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆただ", 12));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠アイイウ", 12) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆただち", 12), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァアイイエ", 12));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァアィイゥオ", 12));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァア", 12));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァ", 12));
			stringBuilder.AppendLine(Localizer.b("", 12));
			stringBuilder.AppendLine(Localizer.b("", 12));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ", 12) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ", 12) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤂っしゆただつ", 12) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶ", 12) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼ", 12) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだ", 12), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2022X64(object sender, EventArgs e)
	{
		eVCRedistVersion version = UtilityCommon.eVCRedistVersion.eVCR2022x64;
		try
		{
			if (VersionUtil.IsRedistPresent(version, AppStrings.MinimumVersion))
			{
				MessageBox.Show(string.Format(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァアィイゥるれろわをんゔ", 11), VcRedistDetector.GetDisplayName(version), AppStrings.MinimumVersion.ToString(4)), Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 11));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァアィイゥるれろわ", 11) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきく", 11), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァ", 11));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠", 11));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠", 11));
			stringBuilder.AppendLine(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほぼぽまみむめもゃやゅゆょよらりるれろわをんゔゕゖ゙゚゛゜ゝゞゟ゠ァ", 11));
			stringBuilder.AppendLine(Localizer.b("", 11));
			stringBuilder.AppendLine(Localizer.b("", 11));
			stringBuilder.AppendLine(Localizer.b("", 11));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(version)).IsExpired())
			{
				LogInfo(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱᒨ", 11) + VcRedistDetector.GetDisplayName(version));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷヸぺ", 11) + VcRedistDetector.GetDisplayName(version));
			LogError(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱヸぴふぷへぺほぼぽまみむめもゃや", 11) + ex.Message);
			MessageBox.Show(Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへぺほ", 11) + VcRedistDetector.GetDisplayName(version) + Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげござじずぞだぢづでどばびぶべぼぱひぴふぷへ", 11) + ex.Message, Localizer.b("ﻛﮐﺏ箐礒鲔픖楘漚鹜✞①㤢っしゆたきくぼげ", 11), MessageBoxButtons.OK);
		}
	}
}
