/*
 * Extension tests on ExecutionResult: IsDefault matches only Default, and IsOther is true for any
 * value except None, Success or Default.
 */
using System.ServiceProcess;
using System.Management;

public static class EnumExtensions
{
	public static bool IsDefault(this ExecutionResult value)
	{
		if (value == ExecutionResult.Default)
		{
			return true;
		}
		return false;
	}

	public static bool IsOther(this ExecutionResult value)
	{
		if (value != ExecutionResult.None && value != ExecutionResult.Success && value != ExecutionResult.Default)
		{
			return true;
		}
		return false;
	}
}
