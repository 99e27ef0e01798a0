using System;

// Sets up the shared key (KeyStorage's default key file) or, without create, only looks for it.
public class Session
{
	public static bool Interactive;

	public static bool Verbose;

	private readonly string name;

	private readonly bool create;

	private bool? result;

	private string errors = "";

	public Session(string name, bool create)
	{
		this.name = name;
		this.create = create;
	}

	public void Run()
	{
		errors = "";
		try
		{
			if (create)
			{
				KeyStorage.SaveDefaultKeyFile();
				result = true;
			}
			else
			{
				int count;
				Direction found;
				result = KeyStorage.FindSharedKeyFile(out count, out found) != null;
			}
		}
		catch (Exception ex)
		{
			result = false;
			errors = name + ": " + (Verbose ? ex.ToString() : ex.Message);
			if (Interactive)
			{
				MessageDialog.ShowMessage(errors, name);
			}
		}
	}

	public bool? GetResult()
	{
		return result;
	}

	public string GetErrors()
	{
		return errors;
	}
}
