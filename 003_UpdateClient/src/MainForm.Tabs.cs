/*
 * Sends log messages to a single static handler and switches the main tab control, re-posting tab
 * changes to the UI thread when called from elsewhere.
 */
using System;
using System.Windows.Forms;

#nullable disable

public partial class MainForm : Form
{
  private static void RaiseMessage(LogEntry entry)
  {
    LogHandler handler;
    try
    {
      // The handler is read into a local once, so the null check and the call use the same value;
      // any exception the handler throws is swallowed.
      handler = MainForm.FilterModeB;
      if (handler == null || entry == null)
        return;
      handler(null, entry);
    }
    catch
    {
    }
  }

  private static void PublishMessage(string message) => MainForm.RaiseMessage(new LogEntry(LogLevel2.Info, message));

  public void SelectTab(TabPage page)
  {
    if (page == null)
      return;
    try
    {
      // Off the UI thread, the method re-queues itself asynchronously through navTree and returns
      // before the tab actually changes.
      if (this.navTree.InvokeRequired)
        this.navTree.BeginInvoke(new MainForm.HiddenValueHolder(this.SelectTab), new object[] { page });
      else
        this.mainTabs.SelectedTab = page;
    }
    catch (Exception ex)
    {
      LogError(Localizer.b("", 19) + ex.Message);
    }
  }

  public void ShowDefaultTab()
  {
    this.SelectTab(this.SystemInfo);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }
}
