using System;
using System.Windows.Forms;

// The start: the main window; MainForm reads the command line itself (RunStartup).
public static class Program
{
	[STAThread]
	public static void Main()
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm());
	}
}
