using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

// I4: the log tree shows what the Logger's handlers hear and saves it as the log file
[Collection("Log")]
public class LogTreeTests
{
    [Fact]
    public void LoggedLinesLandInTheTreeAndSaveToTheLogFile()
    {
        TreeView view = new TreeView();
        TreeController.ConfigureTree(view);
        Logger.LogHandler handler = TreeController.OnItemRequested;
        Logger.AddLogHandler(handler);
        try
        {
            Logger.Write(new LogEntry(LogLevel.Info, "Checking prerequisites\r\n  .NET 4.8 found", true));
            Logger.Write(new LogEntry(LogLevel.Debug, "not shown"));
            Logger.Write(new LogEntry(LogLevel.Error, "VC++ 2012 x86 missing"));
        }
        finally
        {
            Logger.RemoveLogHandler(handler);
        }

        Assert.Equal(3, view.Nodes.Count);
        Assert.Equal("  .NET 4.8 found", view.Nodes[1].Text);
        Assert.True(view.Nodes[0].NodeFont.Bold);
        Assert.Equal(Color.Red, view.Nodes[2].ForeColor);

        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
        try
        {
            TreeController.SaveTree(path, false);
            string[] saved = { "Checking prerequisites", "  .NET 4.8 found", "VC++ 2012 x86 missing", "" };
            Assert.Equal(saved, File.ReadAllLines(path));
            TreeController.SaveTree(path, true);
            Assert.Equal(8, File.ReadAllLines(path).Length);
        }
        finally
        {
            File.Delete(path);
        }

        TreeController.AddItem(new LogEntry(Level.Second));
        Assert.Empty(view.Nodes);
    }
}
