using System;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private sealed class PrivateValueHolder
    {
        [NonSerialized] internal string Value;
    }

    public enum eSomeEnum
    {
        True = 0,
        False = 1,
        Unknown = 2
    }

    public sealed class LogHandler
    {
        [NonSerialized] internal string Value;
    }

    private sealed class HiddenValueHolder
    {
        [NonSerialized] internal string Value;
    }

    public static string[] LoadStrings()
    {
        string[] dr;
        int uu = 19;

        dr=new string[]{Localizer.b("",uu),Localizer.b("",uu),Localizer.b("",uu)};return dr;
    }
}
