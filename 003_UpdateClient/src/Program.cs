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
		MainForm form;
		try
		{
			form = new MainForm();
		}
		catch (OperationCanceledException)
		{
			// the start-up check ended the start (RunStartup)
			return;
		}
		Application.Run(form);
	}
}
