using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public partial class BrowserForm : Form
{
    public static bool VerboseLogging;
    private static LogContext logContext;
    private IContainer components;

    [NonSerialized]
    internal string Address;

    public delegate void LogContext(object sender, LogEntry entry);

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    public static bool TryNavigate(string A_0)
    {
        string text = "";
        try
        {
            int num2 = 150;
            int num3 = 150;
            text = "";
            WebBrowser webBrowser = new WebBrowser();
            text = "";
            webBrowser.Visible = false;
            text = "";
            webBrowser.MinimumSize = new Size(num2, num3);
            text = "";
            webBrowser.Navigate(A_0, newWindow: true);
            return true;
        }
        catch (InvalidCastException val)
        {
            LogException(A_0, text, val);
            MessageBox.Show("" + A_0, "");
        }
        catch (Exception val4)
        {
            LogException(A_0, text, val4);
            MessageBox.Show("" + A_0 + "" + text + "" + val4.Message, "");
        }
        return false;
    }

    private static void LogException(string A_0, string A_1, Exception A_2)
    {
        try
        {
            if (!VerboseLogging)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("" + A_0);
            sb.AppendLine("" + A_1);
            sb.AppendLine("");
            sb.AppendLine("");
            Exception ex = A_2;
            while (ex != null && !string.IsNullOrEmpty(ex.Message))
            {
                Type type = ex.GetType();
                if (type != null && type.FullName != null)
                {
                    sb.AppendLine("" + type.FullName);
                }

                sb.AppendLine("");
                sb.Append(ex.Message);
                ex = ex.InnerException;
            }

            WriteEntry(sb.ToString());
            WriteEndEntry();
        }
        catch
        {
        }
    }

    private static void RaiseLogEntry(LogEntry A_0)
    {
        try
        {
            LogContext handler = logContext;
            if (handler != null && A_0 != null)
            {
                handler.Invoke(null, A_0);
            }
        }
        catch
        {
        }
    }

    private static void Publish(LogEntry A_0)
    {
        RaiseLogEntry(A_0);
    }

    private static void WriteEndEntry()
    {
        Publish(new LogEntry(LogLevel.a, ""));
    }

    private static void WriteEntry(string A_0)
    {
        Publish(new LogEntry(LogLevel.h, A_0));
    }
}
