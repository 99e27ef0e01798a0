using System;
using System.IO;

public class FileLocator : DiagnosticBase
{
	[NonSerialized]
	internal string Location;

	public FileLocator()
	{
	}

	public override bool TryInitialize()
	{
		if (string.IsNullOrEmpty(this.axl))
		{
			DiagnosticBase.a(Localizer.b("", 6) + this.e() + Localizer.b("", 6));
			return false;
		}
		try
		{
			this.h = Path.GetDirectoryName(this.axl);
		}
		catch (Exception ex)
		{
			this.h = null;
			DiagnosticBase.a(Localizer.b("", 6) + this.e() + Localizer.b("", 6) + ex.Message);
			return false;
		}
		try
		{
			this.i = Path.GetFileName(this.axl);
		}
		catch (Exception ex)
		{
			this.i = null;
			DiagnosticBase.a(Localizer.b("", 6) + this.e() + Localizer.b("", 6) + ex.Message);
			return false;
		}
		this.j = this.h;
		this.k = this.axm;
		this.m = this.f;
		this.n = true;
		return this.b();
	}
}
