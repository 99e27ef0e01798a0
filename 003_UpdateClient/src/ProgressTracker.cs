/*
 * Maps a running count against a total onto a WinForms ProgressBar as a 0–100 percentage, held in
 * shared static state. BindProgressBar must run before the other public methods, because they read
 * the bound bar directly. ResetWithTotal, RefreshProgressBar and AdvanceBy re-post themselves to
 * the bar's UI thread through BeginInvoke when needed. The two handlers read a LimitChangedArgs
 * mode, rebuild current and total from its fields, then convert to a percent. Every path clamps
 * the percent and writes the bar only when the value changes.
 */
using System;
using System.Windows.Forms;

public static class ProgressTracker
{
    /// <summary>
    /// Holds the bound bar; stays null until the first non-null BindProgressBar call.
    /// </summary>
    private static ProgressBar progressBar = null;
    /// <summary>
    /// Bar range bounds, fixed at 0 and 100 by the static constructor; Clamp and BindProgressBar
    /// both use them.
    /// </summary>
    private static int minimum;
    private static int maximum;
    /// <summary>
    /// Progress in the caller's units, compared against total to get a percent.
    /// </summary>
    private static long current;
    
    private static long total;

    public static long GetCurrent()
    {
        return ProgressTracker.current;
    }

    private static void SetCurrent(long value)
    {
        ProgressTracker.current = value;
    }

    public static long GetTotal()
    {
        return ProgressTracker.total;
    }

    private static void SetTotal(long value)
    {
        ProgressTracker.total = value;
    }

    static ProgressTracker()
    {
        ProgressTracker.progressBar = null;
        ProgressTracker.minimum = 0;
        ProgressTracker.maximum = 100;
        ProgressTracker.progressBar = null;
        // Starts at 0 of 100, so current already reads directly as a percent.
        ProgressTracker.SetCurrent(ProgressTracker.minimum);
        ProgressTracker.SetTotal(ProgressTracker.maximum);
    }

    public static void BindProgressBar(ProgressBar bar)
    {
        if (bar == null)
            return;
        // Only the first bar is kept; later binds are ignored.
        if (ProgressTracker.progressBar != null)
            return;
        ProgressTracker.progressBar = bar;
        try
        {
            ProgressTracker.progressBar.Minimum = ProgressTracker.minimum;
            ProgressTracker.progressBar.Maximum = ProgressTracker.maximum;
            ProgressTracker.progressBar.Style = ProgressBarStyle.Continuous;
            ProgressTracker.progressBar.Value = 0;
            ProgressTracker.progressBar.Visible = true;
        }
        catch (Exception)
        {
        }
    }

    public static void ResetWithTotal(long newTotal)
    {
        if (ProgressTracker.progressBar.InvokeRequired)
        {
            // Asynchronous, so the reset may land after this call returns; the re-entered call
            // takes the else branch on the UI thread.
            ProgressTracker.progressBar.BeginInvoke(new ProgressTracker.ResetTarget(ProgressTracker.ResetWithTotal), new object[1]
            {
                newTotal
            });
        }
        else
        {
            ProgressTracker.SetCurrent(0L);
            ProgressTracker.SetTotal(newTotal);
            try
            {
                ProgressTracker.progressBar.Value = 0;
                ProgressTracker.progressBar.Update();
            }
            catch (Exception)
            {
            }
        }
    }

    public static void RefreshProgressBar()
    {
        if (ProgressTracker.progressBar.InvokeRequired)
        {
            ProgressTracker.progressBar.BeginInvoke(new ProgressTracker.RefreshTarget(ProgressTracker.RefreshProgressBar));
        }
        else
        {
            try
            {
                // This resets the count as well as the bar.
                ProgressTracker.SetCurrent(0L);
                // Skips the repaint when the bar already shows 0.
                if (ProgressTracker.progressBar.Value != ProgressTracker.GetCurrent())
                {
                    ProgressTracker.progressBar.Value = 0;
                    ProgressTracker.progressBar.Update();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public static void AdvanceBy(long amount)
    {
        if (ProgressTracker.progressBar.InvokeRequired)
        {
            ProgressTracker.progressBar.BeginInvoke(new ProgressTracker.AdvanceTarget(ProgressTracker.AdvanceBy), new object[1]
            {
                amount
            });
        }
        else
        {
            try
            {
                ProgressTracker.SetCurrent(ProgressTracker.GetCurrent() + amount);
                // For example, current 30 plus amount 20 over total 200 gives 25.0; adding 0.5 and
                // truncating rounds to 25.
                double num = 100.0 * (double)ProgressTracker.GetCurrent() / (double)ProgressTracker.GetTotal();
                int val = ProgressTracker.progressBar.Value;
                int percent = (int)(num + 0.5);
                percent = ProgressTracker.Clamp(percent);
                // Leaves the bar alone when the rounded percent is unchanged, which avoids a
                // repaint on every small step.
                if (percent != val)
                {
                    ProgressTracker.progressBar.Value = percent;
                    ProgressTracker.progressBar.Update();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public static void HandleProgressMessage(object sender, LimitChangedArgs args)
    {
        if (args == null)
            return;
        if (args.Mode == LimitMode.None)
        {
            ProgressTracker.RefreshProgressBar();
            return;
        }
        // Started sets the scale: total becomes Remaining, or 100 when Remaining is 0.
        if (args.Mode == LimitMode.Started)
        {
            ProgressTracker.RefreshProgressBar();
            if (args.Remaining != 0L)
            {
                ProgressTracker.SetTotal(args.Remaining);
                return;
            }
            ProgressTracker.SetTotal(100L);
            return;
        }
        if (args.Mode != LimitMode.Changed)
            return;

        // All fields zero resets the count while keeping the current total.
        if (args.Limit == 0L && args.Used == 0L && args.Remaining == 0L && args.Rate == 0.0)
        {
            ProgressTracker.SetCurrent(0L);
        }
        else if (args.Limit == 0L && args.Used == 0L && args.Remaining > 0L && args.Rate == 0.0)
        {
            ProgressTracker.SetCurrent(0L);
            ProgressTracker.SetTotal(args.Remaining);
        }
        else if (args.Rate > 0.0)
        {
            ProgressTracker.SetTotal(100L);
            ProgressTracker.SetCurrent((long)(args.Rate + 0.5));
        }
        else if (args.Remaining != 0L)
        {
            if (args.Used > 0L)
            {
                ProgressTracker.SetTotal(100L);
                // Used as a share of Remaining, e.g. Used 30 and Remaining 120 give 25.
                ProgressTracker.SetCurrent((long)(100.0 * (float)args.Used / (float)args.Remaining + 0.5));
            }
            else if (args.Limit > 0L)
            {
                ProgressTracker.SetTotal(args.Remaining);
                // Limit is added as an increment and capped at total, so the bar cannot pass full.
                ProgressTracker.SetCurrent(ProgressTracker.GetCurrent() + args.Limit);
                if (ProgressTracker.GetCurrent() > ProgressTracker.GetTotal())
                    ProgressTracker.SetCurrent(ProgressTracker.GetTotal());
            }
        }
        else
        {
            // Zero Remaining and Rate with other data acts as a heartbeat. current steps through
            // 0..total and wraps: with total 100, 100 goes back to 0.
            if (ProgressTracker.GetTotal() == 0L)
                ProgressTracker.SetTotal(100L);
            ProgressTracker.SetCurrent((ProgressTracker.GetCurrent() + 1L) % (ProgressTracker.GetTotal() + 1L));
        }

        int previous = ProgressTracker.progressBar.Value;
        int percent;
        // A total of 100 means current is already a percent. Otherwise it is scaled, e.g. 50 of
        // 200 gives 25.
        if (ProgressTracker.GetTotal() != 100L)
            percent = (int)((float)ProgressTracker.GetCurrent() * 100.0 / (float)ProgressTracker.GetTotal() + 0.5);
        else
            percent = (int)ProgressTracker.GetCurrent();
        percent = ProgressTracker.Clamp(percent);
        if (percent != previous)
        {
            ProgressTracker.progressBar.Value = percent;
            ProgressTracker.progressBar.Update();
        }
    }

    /// <summary>
    /// Variant of HandleProgressMessage. Here Used is taken as the absolute count rather than a
    /// share of Remaining, and there is no heartbeat case.
    /// </summary>
    public static void HandleProgressNotice(object sender, LimitChangedArgs args)
    {
        if (args == null)
            return;
        if (args.Mode == LimitMode.None)
        {
            ProgressTracker.RefreshProgressBar();
            return;
        }
        if (args.Mode == LimitMode.Started)
        {
            ProgressTracker.RefreshProgressBar();
            if (args.Remaining != 0L)
            {
                ProgressTracker.SetTotal(args.Remaining);
                return;
            }
            ProgressTracker.SetTotal(100L);
            return;
        }
        if (args.Mode != LimitMode.Changed)
            return;

        if (args.Rate > 0.0)
        {
            ProgressTracker.SetTotal(100L);
            ProgressTracker.SetCurrent((long)(args.Rate + 0.5));
        }
        else
        {
            // Remaining updates total only when positive. Otherwise the earlier total stays.
            if (args.Remaining > 0L)
                ProgressTracker.SetTotal(args.Remaining);
            if (args.Used > 0L)
                ProgressTracker.SetCurrent(args.Used);
            else if (args.Limit > 0L)
                ProgressTracker.SetCurrent(ProgressTracker.GetCurrent() + args.Limit);
        }

        int previous = ProgressTracker.progressBar.Value;
        int percent = 0;
        if (ProgressTracker.GetTotal() != 100L)
        {
            // A zero or negative total leaves percent at 0.
            if (ProgressTracker.GetTotal() > 0L)
                percent = (int)(100.0 * (float)ProgressTracker.GetCurrent() / (float)ProgressTracker.GetTotal() + 0.5);
        }
        else
        {
            percent = (int)ProgressTracker.GetCurrent();
        }
        percent = ProgressTracker.Clamp(percent);
        if (percent != previous)
        {
            ProgressTracker.progressBar.Value = percent;
            ProgressTracker.progressBar.Update();
        }
    }

    /// <summary>
    /// Keeps a percent within minimum..maximum, so 130 becomes 100 and -5 becomes 0.
    /// </summary>
    private static int Clamp(int value)
    {
        if (value < ProgressTracker.minimum)
            return ProgressTracker.minimum;
        if (value > ProgressTracker.maximum)
            return ProgressTracker.maximum;
        return value;
    }

    /// <summary>
    /// These delegates match the method signatures, so BeginInvoke can call the same method again
    /// on the UI thread.
    /// </summary>
    private delegate void ResetTarget(long newTotal);

    private delegate void RefreshTarget();

    private delegate void AdvanceTarget(long amount);
}
