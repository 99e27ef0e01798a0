using System;
using System.Timers;

// a named timer: e() makes it fire once per start, c() adds a handler, d() (re)starts it
public class ConfigLoader2
{
	private readonly Timer timer;

	private readonly string name;

	private EventHandler handlers;

	public ConfigLoader2(int interval, string name)
	{
		this.name = name;
		this.timer = new Timer(interval);
		this.timer.Elapsed += this.OnElapsed;
	}

	public void c(EventHandler handler)
	{
		this.handlers = (EventHandler)Delegate.Combine(this.handlers, handler);
	}

	public void d()
	{
		this.timer.Stop();
		this.timer.Start();
	}

	public void e()
	{
		this.timer.AutoReset = false;
	}

	private void OnElapsed(object sender, ElapsedEventArgs args)
	{
		EventHandler handler = this.handlers;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}
}
