/*
 * IsConfigured accepts any non-empty clock option outright; otherwise it needs an acceptable clock
 * name, then runs Validate without finalizing or confirming.
 */
using System;

public partial class ConfigChecker : BaseConfigNode
{
	public bool IsConfigured()
	{
		bool wantGApps = false;

		if (!string.IsNullOrEmpty(this.ClockOption())) { return true; }
		if (string.IsNullOrEmpty(this.ClockName())) { return false; }
		if (this.ClockName().Contains(Logger.Decode("", 2))) { return false; }

		wantGApps = true;
		return this.Validate(false, false, wantGApps);
	}

	public bool Validate(bool finalize, bool confirm, bool? wantGApps)
	{
		return this.RunInstall(finalize, confirm, null, wantGApps);
	}
}
