using System;
using System.Windows.Forms;

public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        MainForm.ReadArguments(args);
        Application.Run(new MainForm());
        return Environment.ExitCode;
    }
}
