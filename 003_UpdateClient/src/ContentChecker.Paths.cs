using System;
using System.IO;
using System.Windows.Forms;

public partial class ContentChecker : ConfigItem
{
	private bool TryAdopt(ContentChecker other)
	{
		if (other == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(other.InstallFolder()))
		{
			return false;
		}
		this.SetInstallFolder(other.InstallFolder());
		return true;
	}

	public bool TrySetPath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		this.SetInstallFolder(path);
		return true;
	}

	private static bool IsValidPath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		char[] invalidChars = Path.GetInvalidPathChars();
		if (path.IndexOfAny(invalidChars) >= 0)
		{
			return true;
		}
		if (PathResolver.IsBlankOrRoot(path))
		{
			return true;
		}
		if (PathResolver.MatchesSpecialFolder(path))
		{
			return true;
		}
		string separator = Localizer.b("", 10);
		string candidate = path;
		if (!candidate.EndsWith(separator))
		{
			candidate += separator;
		}
		string[] roots = searchRoots;
		for (int i = 0; i < roots.Length; i++)
		{
			string root = roots[i];
			if (string.IsNullOrEmpty(root))
			{
				continue;
			}
			string rootWithSeparator = root;
			if (!rootWithSeparator.EndsWith(separator))
			{
				rootWithSeparator += separator;
			}
			if (string.Compare(candidate, rootWithSeparator, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public void Persist()
	{
		string text = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
		if (string.IsNullOrEmpty(text))
		{
			ConfigItem.FromPath(Localizer.b("", 13));
			return;
		}
		string str = Localizer.b("", 13) + this.Name() + Localizer.b("", 13);
		base.Save(Path.Combine(text, baseDirectory, str));
	}

	static ContentChecker()
	{
		int num = 2;
		separators = new char[4]
		{
			' ',
			',',
			';',
			'|'
		};
		defaultLabel = Localizer.b("", num);
		knownVersionNames = new string[2]
		{
			Localizer.b("", num),
			Localizer.b("", num)
		};
		prefix = Localizer.b("", num);
		replaceTo = Localizer.b("", num) + prefix + Localizer.b("", num);
		searchRoots = new string[2]
		{
			Application.CommonAppDataPath,
			Application.UserAppDataPath
		};
		baseDirectory = Path.Combine(AppStrings.PathLabel, AppStrings.QueryLabel);
	}
}
