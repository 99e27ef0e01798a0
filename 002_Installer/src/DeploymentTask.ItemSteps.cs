using System.Collections;
public abstract partial class DeploymentTask
{
	private bool VisitMembers(ConfigChecker A_0)
	{
		bool result = true;
		if (A_0 != null)
		{
			if (A_0.GetRegistryCount() > 0)
			{
				string text = Logger.Decode("", 5);
				NotifyError(text);
				LogInfoLine(text);
				ProgressBarHelper.SyncWithCurrent();
				ProgressBarHelper.Reset(A_0.GetRegistryCount());
				RegistrySetting[] array = A_0.GetRegistrySettings();
				for (int i = 0; i < array.Length; i++)
				{
					RegistrySetting setting = array[i];
					if (((PatchNode)setting).HasUpdate())
					{
						if (!setting.Ensure(true))
						{
							result = false;
						}
						ProgressBarHelper.ReportProgress(1L);
					}
				}
				NotifyError(Logger.Decode("", 5));
			}
		}
		return result;
	}
	private bool VisitProperties(ConfigChecker A_0)
	{
		bool result = true;
		if (A_0 != null)
		{
			if (A_0.ShortcutCount() > 0)
			{
				string text = Logger.Decode("", 17);
				NotifyError(text);
				LogInfoLine(text);
				ProgressBarHelper.SyncWithCurrent();
				ProgressBarHelper.Reset(A_0.ShortcutCount());
				ShortcutItem[] array = A_0.GetShortcuts();
				for (int i = 0; i < array.Length; i++)
				{
					ShortcutItem shortcut = array[i];
					if (((PatchNode)shortcut).HasUpdate())
					{
						if (!shortcut.HasUpdate())
						{
							result = false;
						}
						ProgressBarHelper.ReportProgress(1L);
					}
				}
				NotifyError(Logger.Decode("", 17));
			}
		}
		return result;
	}
	private bool VisitEvents(ConfigChecker A_0)
	{
		bool result = true;
		if (A_0 != null)
		{
			ReportWarning(Logger.Decode("", 1));
			CacheManager[] array = A_0.GetCaches();
			for (int i = 0; i < array.Length; i++)
			{
				CacheManager cache = array[i];
				if (((PatchNode)cache).HasUpdate() && !cache.IsNodeMissing())
				{
					result = false;
				}
			}
			EnsureDirectory(A_0);
		}
		return result;
	}
	private CacheOptions CreateRootEntry(ConfigChecker A_0, string A_1)
	{
		return BuildEntry(A_0, Logger.Decode("", 16), Logger.Decode("", 16), A_1);
	}
	private CacheOptions CreateTypeEntry(ConfigChecker A_0, string A_1)
	{
		return BuildEntry(A_0, Logger.Decode("", 2), Logger.Decode("", 2), A_1);
	}
	private CacheOptions CreateMemberEntry(ConfigChecker A_0, string A_1)
	{
		return BuildEntry(A_0, Logger.Decode("", 6), Logger.Decode("", 6), A_1);
	}
	private CacheOptions CreateFieldEntry(ConfigChecker A_0, string A_1)
	{
		return BuildEntry(A_0, Logger.Decode("", 3), Logger.Decode("", 3), A_1);
	}
	private CacheOptions BuildEntry(ConfigChecker A_0, string A_1, string A_2, string A_3)
	{
		CacheOptions result = new CacheOptions();
		if (string.IsNullOrEmpty(A_3))
		{
			A_3 = "";
		}
		if (A_0 != null)
		{
			if (((BaseConfigNode)A_0).ComponentCount() > 0)
			{
				string text = Logger.Decode("", 19) + A_2 + Logger.Decode("", 19);
				NotifyError(text);
				LogInfoLine(A_3 + text);
				ProgressBarHelper.SyncWithCurrent();
				ProgressBarHelper.Reset(((BaseConfigNode)A_0).ComponentCount());
				PatchComponent[] array = A_0.GetComponents();
				for (int i = 0; i < array.Length; i++)
				{
					PatchComponent component = array[i];
					if (string.Compare(component.Label(), A_1, ignoreCase: true) != 0)
					{
						continue;
					}
					if (((PatchNode)component).HasUpdate() || component.IsEnabled())
					{
						if (component.ReportWarning(A_3 + Logger.Decode("", 19)) != ErrorCode2.Code0)
						{
							if (((SyncItem)component).HasUpdate())
							{
								result.isEnabled = false;
							}
						}
						else
						{
							result.retryCount++;
						}
					}
					ProgressBarHelper.ReportProgress(1L);
				}
				NotifyError(Logger.Decode("", 19));
			}
		}
		return result;
	}
	private bool VisitMethods(ConfigChecker A_0)
	{
		bool result = true;
		isBusy = false;
		if (A_0 != null)
		{
			if (((BaseConfigNode)A_0).RequirementCount() > 0)
			{
				EnvironmentPaths.Report((string)null);
				ProgressBarHelper.SyncWithCurrent();
				ProgressBarHelper.Reset(((BaseConfigNode)A_0).RequirementCount());
				XmlSettingNode2[] array = A_0.GetRequirements();
				for (int i = 0; i < array.Length; i++)
				{
					XmlSettingNode2 setting = array[i];
					if (((PatchNode)setting).HasUpdate() || setting.HasUpdate())
					{
						if (!setting.TryCheck(ref isBusy))
						{
							result = false;
						}
						ProgressBarHelper.ReportProgress(1L);
					}
				}
				NotifyError(Logger.Decode("", 0));
			}
		}
		return result;
	}
}
