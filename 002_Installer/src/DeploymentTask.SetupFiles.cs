/*
 * Validates a package configuration and its target folders, then copies application files into the
 * shared documents folder and saves to the registry. InstallPackage checks the configuration,
 * resolves an install location and makes sure the shared documents folder exists. CheckPackage
 * runs CopyNewerFiles first, but only on a standalone run, and then SaveToRegistry. Failures are
 * logged as warnings and returned as false instead of being thrown.
 */
using System;
using System.Collections;
using System.IO;

public abstract partial class DeploymentTask
{

	private bool InstallPackage(ConfigChecker A_0)
	{
		string str = null;
		// When this is not a standalone run, the app directory and a specific file under the
		// shared documents path must already exist.
		if (!IsStandaloneRun())
		{
			if (!Directory.Exists(GetAppDirectory()))
			{
				WarnAbout(Logger.Decode("ő뻊픏ꮁ鯓ꊌ摑潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿г꬇ꖇ뻲뿱▻츯詹", 4));
				return false;
			}
			if (!File.Exists(Path.Combine(GetSharedDocumentsPath(), Logger.Decode("Ő뻏픙ꮇ鯋ꊳ摷潙秛ﶝ῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ箧肱캩튭퇻눽", 4))))
			{
				WarnAbout(Logger.Decode("ő뻊픏ꮁ鯓ꊌ摗潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ箧肱캩튭퇻눽", 4));
				return false;
			}
		}
		this.LogInfo(Logger.Decode("ő뻊픏ꮁ鯓ꊕ摑潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿г꬇ꖫ뻶뿿△츥詳", 4));
		if (A_0 == null)
		{
			WarnAbout(Logger.Decode("Ő뻊픏ꮁ鯓ꊌ摗潗秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿", 4));
			return false;
		}
		if (string.IsNullOrEmpty(A_0.GetName()))
		{
			this.LogInfo(Logger.Decode("ő뻊픏ꮁ鯓ꊌ摗潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿г꬇ꖫ뻶뿿▻츥詳", 4));
			return false;
		}
		if (string.IsNullOrEmpty(A_0.GetPackageId()))
		{
			WarnAbout(Logger.Decode("ő뻊픏ꮁ鯓ꊕ摗潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯редದﴳ笵胷콹ퟻ퇽눿", 4));
			return false;
		}
		try
		{
			// An exception while reading the setting aborts, with its message appended to the
			// warning.
			str = RegistrySettings.ReadSetting(A_0);
		}
		catch (Exception ex)
		{
			WarnAbout(Logger.Decode("ő뻊픏ꮁ鯓ꊌ摗潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿г꭭돤", 4) + ex.Message);
			return false;
		}
		// An empty registry value falls back to the configuration's default location, and if both
		// are empty the method fails.
		if (string.IsNullOrEmpty(str))
		{
			str = A_0.GetDefaultLocation();
			if (string.IsNullOrEmpty(str))
			{
				WarnAbout(Logger.Decode("ő뻊픏ꮁ鯓ꊌ摗潙秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿", 4));
				return false;
			}
		}
		try
		{
			if (!Directory.Exists(GetSharedDocumentsPath()))
			{
				Directory.CreateDirectory(GetSharedDocumentsPath());
			}
		}
		catch (Exception ex)
		{
			WarnAbout(Logger.Decode("Ő뻊픏ꮁ鯓ꊌ摗潗秛邝῟偡ᵣ焥皧ʩ阫䠭㰯ревಷﴵ笵胷콹ퟻ퇽눿", 4) + ex.Message);
			return false;
		}
		return true;
	}

	private bool CheckPackage(ConfigChecker A_0)
	{
		bool result = true;
		// On a standalone run a failed copy returns before SaveToRegistry is called.
		if (IsStandaloneRun() && !this.CopyNewerFiles())
		{
			return false;
		}
		if (!this.SaveToRegistry(A_0))
		{
			return false;
		}
		return result;
	}

	private bool CopyNewerFiles()
	{
		this.LogInfo(Logger.Decode("$⌦☨☢♪♸⚾♾♨♦♪☠♦♤⌦☸☾⚬⚦⚪", 15));
		try
		{
			this.LogInfo(Logger.Decode("$⌦☨☢♪♸⚾♾♨♦♪☠♦♤⌦☸☾⚬⚦⚪", 15));
			GetAppDirectory();
			GetSharedDocumentsPath();
			string[] files = Directory.GetFiles(GetAppDirectory(), Logger.Decode("῜", 15), SearchOption.TopDirectoryOnly);
			string[] files2 = Directory.GetFiles(GetAppDirectory(), Logger.Decode("῜", 15), SearchOption.TopDirectoryOnly);
			if (StringArrays.Count(files) == 0)
			{
				WarnAbout(Logger.Decode("$⌦☩☨♦♰♷⚼♳♮⚩⚦♡㼗", 15));
				return false;
			}
			// Only the first listed file decides whether anything gets copied.
			string text = files[0];
			string text2 = Path.Combine(GetSharedDocumentsPath(), Path.GetFileName(text));
			FileInfo fileInfo = new FileInfo(text);
			FileInfo fileInfo2 = new FileInfo(text2);
			bool flag = false;
			// Copy if the target is missing, has a lower version, is smaller, or has an earlier
			// file time, checked in that order. For example, equal versions with a 10-byte source
			// and an 8-byte target means copy. Any exception here leaves flag false, so nothing is
			// copied.
			try
			{
				if (fileInfo2 == null || !fileInfo2.Exists)
				{
					flag = true;
				}
				else if (FileAccessTools.CompareFileVersions(text, text2) > 0)
				{
					flag = true;
				}
				else if (fileInfo.Length > fileInfo2.Length)
				{
					flag = true;
				}
				else
				{
					if (EnumTextExtensions.GetFileTime(fileInfo).CompareTo(EnumTextExtensions.GetFileTime(fileInfo2)) > 0)
					{
						flag = true;
					}
				}
			}
			catch
			{
			}
			if (!flag)
			{
				this.LogInfo(Logger.Decode("$⌦☨♦♰♷⚼♳♮⚩⚦♡♷", 15));
				return true;
			}
			string[] array = StringArrays.Concat(files, files2);
			// The combined array holds each file twice, so a directory with one file gives 2
			// entries and fails here.
			if (StringArrays.Count(array) < 3)
			{
				WarnAbout(Logger.Decode("$⌦☩☨♦♰♷⚼♳♮⚩⚦♡㼗", 15));
				return false;
			}
			for (int i = 0; i < array.Length; i++)
			{
				string source = array[i];
				string fileName = Path.GetFileName(source);
				string target = Path.Combine(GetSharedDocumentsPath(), fileName);
				this.LogInfo(string.Format(Logger.Decode("ῥ∵☲♦〈㵿☟䇽㯿ꍉꪸ懅㮿愍瑗漿㗿搿熿旧⶿⧿⎿㽿㫿ツ쌿Ꜹ摖慃꼽簿䧾💿鍿紿螿骿᭿ῡ∹⦶⡷┑墕⬗◙", 15), Logger.Decode("☜㽁ᭃ绅扇殉⥋Ⓧⱏⱑⳓ⣕⻗⋙⧛♝⋟⏡⚣⚥✧╩", 15), fileName));
				try
				{
					// Existing targets are overwritten, and the first failed copy stops the loop
					// with earlier copies left in place.
					File.Copy(source, target, true);
				}
				catch (Exception ex)
				{
					WarnAbout(Logger.Decode("$⌦☩☨♦♰♷⚼♳♮⚩⚦♡᭗", 15) + ex.Message);
					return false;
				}
			}
			this.LogInfo(Logger.Decode("$⌦☩☨♦♰♷⚼♳♮⚩⚦♡♷", 15));
			return true;
		}
		catch (Exception ex)
		{
			WarnAbout(Logger.Decode("$⌦☩☨♦♰♷⚼♳♮⚩⚦♡᭗", 15) + ex.Message);
		}
		return false;
	}
}
