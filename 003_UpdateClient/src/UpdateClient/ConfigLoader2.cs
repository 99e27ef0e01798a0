using System;
using System.Windows.Forms;

// A named one-shot timer on the UI thread: d() (re)starts it, after the interval it stops and raises the handlers
// added with c(); e() stops it. Callers: the login heartbeat, the delayed login dialog, the network check.
public class ConfigLoader2
{
    private readonly Timer timer = new Timer();
    private readonly string name;
    private EventHandler elapsed;

    public ConfigLoader2(int interval, string name)
    {
        this.name = name;
        timer.Interval = interval;
        timer.Tick += OnTick;
    }

    public void c(EventHandler handler)
    {
        elapsed += handler;
    }

    public void d()
    {
        timer.Stop();
        timer.Start();
    }

    public void e()
    {
        timer.Stop();
    }

    private void OnTick(object sender, EventArgs args)
    {
        timer.Stop();
        if (elapsed != null)
            elapsed(this, args);
    }
}
