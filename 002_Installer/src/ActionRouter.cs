// Whether user actions are passed on while a deployment runs.
public static class ActionRouter
{
	public static bool e = true;
}
