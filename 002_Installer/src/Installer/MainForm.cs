using System;
using System.Windows.Forms;

public partial class MainForm : Form
{
	public static string GetTitle()
	{
		return StateFlags.PrimaryLabel;
	}

	public static Version GetProductVersion()
	{
		return typeof(MainForm).Assembly.GetName().Version;
	}
}
