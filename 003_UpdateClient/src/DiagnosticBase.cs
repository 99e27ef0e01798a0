using System.IO;

// a located file of a diagnosis: TryInitialize splits the configured path (axl) into folder (h) and name (i),
// sets the search folder (j), the alternative name (k) and the label (m); b() then checks that the file is there
public abstract class DiagnosticBase
{
	public string axl;

	public string axm;

	public string f;

	protected string h;

	protected string i;

	protected string j;

	protected string k;

	protected string m;

	protected bool n;

	public virtual bool TryInitialize()
	{
		return this.b();
	}

	public static void a(string message)
	{
		Logger.Write(new LogEntry(LogLevel2.h, message));
	}

	public string e()
	{
		return this.m ?? this.f ?? this.GetType().Name;
	}

	protected bool b()
	{
		if (string.IsNullOrEmpty(this.j) || string.IsNullOrEmpty(this.i))
		{
			return false;
		}
		if (File.Exists(Path.Combine(this.j, this.i)))
		{
			return true;
		}
		if (!string.IsNullOrEmpty(this.k) && File.Exists(Path.Combine(this.j, this.k)))
		{
			this.i = this.k;
			return true;
		}
		DiagnosticBase.a(this.e() + ": " + Path.Combine(this.j, this.i));
		return false;
	}
}
