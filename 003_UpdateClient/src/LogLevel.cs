extern alias Installer;
global using LogLevel2 = Installer::LogLevel;

// 003's name for the command of a LogEntry (002's Level: LogEntry(Level), LogEntry.f()). A struct, not an
// alias: the name LogLevel is taken by 002's level enum, which this part calls LogLevel2.
public struct LogLevel
{
	public static readonly LogLevel a = Level.First, b = Level.Second, c = Level.Third, d = Level.Fourth, e = Level.Fifth, f = Level.Sixth, g = Level.Seventh;

	public static readonly LogLevel Info = a, Debug = e;

	private Level value;

	public static implicit operator Level(LogLevel level)
	{
		return level.value;
	}

	public static implicit operator LogLevel(Level value)
	{
		LogLevel level;
		level.value = value;
		return level;
	}

	public static bool operator ==(LogLevel x, LogLevel y)
	{
		return x.value == y.value;
	}

	public static bool operator !=(LogLevel x, LogLevel y)
	{
		return x.value != y.value;
	}
}
