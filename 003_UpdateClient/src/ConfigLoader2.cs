using System;
using System.Windows.Forms;

// a named timer on the window's thread: e() makes it fire once per start, c() adds a handler, d() (re)starts it
public class ConfigLoader2
{
	private readonly Timer timer;

	private bool once;

	public ConfigLoader2(int interval, string name)
	{
		this.timer = new Timer();
		this.timer.Interval = interval;
		this.timer.Tag = name;
		this.timer.Tick += this.OnTick;
	}

	public void AddTickHandler(EventHandler handler)
	{
		this.timer.Tick += handler;
	}

	public void RestartTimer()
	{
		this.timer.Stop();
		this.timer.Start();
	}

	public void SetFireOnce()
	{
		this.once = true;
	}

	private void OnTick(object sender, EventArgs args)
	{
		if (this.once)
		{
			this.timer.Stop();
		}
	}
}
