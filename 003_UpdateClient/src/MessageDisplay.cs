/*
 * Shows a modal message box and, if it is still open once the interval has elapsed, sends
 * keystrokes to the focused window. A Windows Forms timer ticks on the UI thread, so OnTimerTick
 * runs inside the message box's modal loop.
 */
using System;
using System.Windows.Forms;

public static class MessageDisplay
{
    private static bool waiting;
    private static Timer timer;

    public static void ShowTimed(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int interval)
    {
        timer = new Timer();
        timer.Tick += new EventHandler(OnTimerTick);
        timer.Interval = interval;
        timer.Enabled = true;
        waiting = true;
        MessageBox.Show(text, caption, buttons, icon);
        waiting = false;
        timer.Enabled = false;
    }

    private static void OnTimerTick(object sender, EventArgs e)
    {
        if (timer != null)
            timer.Enabled = false;

        // waiting is cleared when MessageBox.Show returns, so a tick after the box closes sends
        // nothing.
        if (waiting)
        {
            waiting = false;
            SendKeys.SendWait(Localizer.b("", 9));
        }
    }
}
