using System;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private delegate void PrivateValueHolder();

    public enum eSomeEnum
    {
        True = 0,
        False = 1,
        Unknown = 2
    }

    public delegate void LogHandler(object sender, LogEntry entry);

    private delegate void HiddenValueHolder(TabPage page);

    public static string[] LoadStrings()
    {
        string[] dr;
        int uu = 19;

        dr=new string[]{Localizer.b("",uu),Localizer.b("",uu),Localizer.b("",uu)};return dr;
    }
}
