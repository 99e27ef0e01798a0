/*
 * Carries a usage-limit snapshot as event data: the private constructor clamps negative inputs to
 * zero and caps values against Remaining, and each factory fixes the mode.
 */
using System;

public class LimitChangedArgs : EventArgs
{
	[NonSerialized]
	internal string caption;

	public long Limit { get; private set; }

	public long Used { get; private set; }

	public long Remaining { get; private set; }

	public double Rate { get; private set; }

	public LimitMode Mode { get; private set; }

	private LimitChangedArgs(long limit, long used, long remaining, double rate, LimitMode mode)
	{
		this.Limit = limit;
		if (this.Limit < 0L)
		{
			this.Limit = 0L;
		}
		this.Used = used;
		if (this.Used < 0L)
		{
			this.Used = 0L;
		}
		this.Remaining = remaining;
		if (this.Remaining < 0L)
		{
			this.Remaining = 0L;
		}
		this.Rate = rate;
		if (this.Rate < 0.0)
		{
			this.Rate = 0.0;
		}
		this.Mode = mode;
		// Capping and rate derivation run only when Remaining is positive, so Zero and any
		// zero-remaining input keep their clamped values unchanged.
		if (this.Remaining > 0L)
		{
			if (this.Limit > this.Remaining)
			{
				this.Limit = this.Remaining;
				this.Rate = 100.0;
			}
			if (this.Used > this.Remaining)
			{
				this.Used = this.Remaining;
				this.Rate = 100.0;
			}
			// The derived rate is Used as a percentage of Remaining, for example used 50 and
			// remaining 200 gives 25; any cap above has already set 100.
			if (this.Used > 0L && this.Rate == 0.0)
			{
				this.Rate = 100.0 * ((double)this.Used / (double)this.Remaining);
			}
		}
	}

	public static LimitChangedArgs Zero()
	{
		return new LimitChangedArgs(0L, 0L, 0L, 0.0, LimitMode.None);
	}

	public static LimitChangedArgs CreateRemaining(int remaining)
	{
		return new LimitChangedArgs(0L, 0L, remaining, 0.0, LimitMode.Count);
	}

	public static LimitChangedArgs Create(long limit, long used, long remaining, double rate)
	{
		return new LimitChangedArgs(limit, used, remaining, rate, LimitMode.Size);
	}
}
